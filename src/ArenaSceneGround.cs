/*
 * Keeps a single active ground scene: each new instance, on waking, unloads the scene that holds
 * the previous instance and then records itself as active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ArenaSceneGround : MonoBehaviour
{
    private void Awake()
    {
        if (activeGround != null)
        {
            activeGround.RemoveSceneGround();
        }
        activeGround = this;
    }

    public void RemoveSceneGround()
    {
        SceneManager.UnloadSceneAsync(gameObject.scene);
    }

    public static ArenaSceneGround activeGround { get; private set; }
}
