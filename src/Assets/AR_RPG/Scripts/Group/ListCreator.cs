/*
 * Builds a scrolling list by instantiating row templates under content. The live rows are kept in
 * objects, which callers index to fill each row. Each CreateList destroys the previous rows first.
 * An optional ScrollRectPullUpdate gets updateList as its pull-to-refresh action.
 */
using Assets.AR_RPG.Scripts.UI;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Group
{
    public class ListCreator : MonoBehaviour
    {
        [SerializeField]
        public ScrollRectPullUpdate scroll;
        [HideInInspector]
        public GameObject[] objects = new GameObject[0];
        public System.Action updateList;
        public Transform content;
        public GameObject obj;
        public GameObject empty;

        private void Awake()
        {
            // The delegate is copied once here, so updateList must be set before this Awake runs;
            // later assignments do not reach the scroll.
            if (scroll)
            {
                scroll.OnPullUpdate = updateList;
            }
        }
        public void CreateList(int size)
        {
            ClearList();
            // With size 0 or below and a placeholder template, objects holds exactly one activated
            // placeholder row; without a template it stays empty and an error is logged.
            if (size > 0)
            {
                System.Array.Resize(ref objects, size);
                for (int i = 0; i < size; i++)
                {
                    objects[i] = CreateObject(obj);
                }
            }
            else if (empty != null)
            {
                System.Array.Resize(ref objects, 1);
                objects[0] = CreateObject(empty);
                objects[0].SetActive(true);
            }
            else
            {
                Debug.LogError("Empty object in list is null");
            }
        }
        private GameObject CreateObject(GameObject targetObject)
        {
            GameObject row = Instantiate(targetObject);
            row.transform.SetParent(content);
            // SetParent keeps the world transform by default, so scale and local position are
            // reset to put the row at the content's origin with unit scale.
            row.transform.localScale = new Vector3(1, 1, 1);
            row.transform.localPosition = Vector3.zero;
            return row;
        }
        public void ClearList()
        {
            foreach (var item in objects)
            {
                Destroy(item);
            }
            System.Array.Resize(ref objects, 0);
        }
    }
}
