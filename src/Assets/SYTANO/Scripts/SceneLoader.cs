/*
 * Wraps LoadScene.Load in an instance method so a UI event can open a scene by name.
 */
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts
{
    public class SceneLoader : MonoBehaviour
    {
        public void OpenScene(string name)
        {
            LoadScene.Load(name);
        }
    }
}
