/*
 * Inspector table linking labyrinth ids to their sprites and scene object; rows are matched on
 * labyrinthId, and the first match is used.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using UnityEngine;

public class LabyrinthsListImages : MonoBehaviour
{
    [System.Serializable]
    public class ImageKeyToLabyrinth
    {
        public Sprite key;
        public Sprite labyrinths;
        public UnityEngine.Object sceneMap;
        public string labyrinthId;
    }

    public ImageKeyToLabyrinth[] imageKeyToLabyrinths;
}
