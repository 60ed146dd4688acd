/*
 * Instantiates a prefab and, when it carries a component of type T, activates it and attaches it
 * under root with unit local scale and zero local position; the MonoBehaviour overload ignores its
 * receiver and forwards.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils.Extensions
{
    public static class Extensions
    {
        public static T CreateGameobject<T>(this MonoBehaviour monoBehaviour, Transform prefab, Transform root) where T : MonoBehaviour
        {
            return CreateGameobject<T>(prefab, root);
        }

        public static T CreateGameobject<T>(Transform prefab, Transform root) where T : MonoBehaviour
        {
            T resultT = null;
            Transform result = GameObject.Instantiate(prefab);
            resultT = result.GetComponent<T>();
            // If the prefab has no T, null is returned and the new instance stays as instantiated.
            if(resultT != null)
            {
                resultT.gameObject.SetActive(true);
                resultT.transform.SetParent(root);
                resultT.transform.localScale = new Vector3(1, 1, 1);
                resultT.transform.localPosition = Vector3.zero;
            }
            return resultT;
        }
    }
}
