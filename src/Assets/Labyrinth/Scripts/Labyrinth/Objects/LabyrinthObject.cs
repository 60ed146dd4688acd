/*
 * Base component for every placeable labyrinth object. Each subclass overrides typeObject, which
 * links a prefab to a map cell's integer id, and may override IsCanUse and OnUsingObject. In the
 * base class the object is never usable and using it does nothing.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using UnityEngine;

namespace Assets.Labyrinth.Scripts.Labyrinth.Objects
{

    public class LabyrinthObject : MonoBehaviour
    {
        /// <summary>
        /// These values are the idPattern numbers stored in map text, so renumbering them changes
        /// what existing maps build.
        /// </summary>
        public enum Type : int
        {
            None = 0,
            Wall = 1,
            StartPlayerPoint = 2,
            Enemy = 3,
            Chest = 4,
            Gate = 5
        }
        public string nameTypeObject;
        [Header("MapEditor")]
        public Sprite spriteInMapEditor;

        public virtual LabyrinthObject.Type typeObject { get { return LabyrinthObject.Type.None; } }

        /// <summary>
        /// Hide and Show switch the whole GameObject, which also stops its Update calls and
        /// coroutines while it is hidden.
        /// </summary>
        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }


        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual bool IsCanUse(CharInfo currentPlayerCharacterInfo)
        {
            return false;
        }
        public virtual void OnUsingObject(LabyrinthPlayer player)
        {
            
        }
    }
}
