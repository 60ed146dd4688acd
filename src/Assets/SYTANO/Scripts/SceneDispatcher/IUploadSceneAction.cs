using UnityEngine;

namespace Assets.AR_RPG.Scripts.SceneDispatcher
{
    /// <summary>
    /// Abstract class for action with UI objects at enable scene and disable scene.
    /// </summary>
    public class IUploadSceneAction : MonoBehaviour
    {
        /// <summary>
        /// Call when disable Scene.
        /// </summary>
        public virtual void OnDisableScene()
        {
            // The default only hides this object. Overrides call base to keep that behaviour.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Call when enable Scene.
        /// </summary>
        public virtual void OnEnableScene()
        {
            gameObject.SetActive(true);
        }
    }
}
