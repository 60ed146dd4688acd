// The host's part: the touch screen's stand-in. A click is a tap on the first active object of
// that name that takes taps; typing replaces an input field's text as the keyboard would.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Touchscreen
    {
        static GameObject Find(string name, System.Func<GameObject, bool> accepts)
        {
            return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
                .FirstOrDefault(g => g.name == name && g.activeInHierarchy && accepts(g));
        }

        public static bool Click(string name)
        {
            var target = Find(name, g => g.GetComponent<IPointerClickHandler>() != null || g.GetComponent<IPointerDownHandler>() != null);
            return target != null && EventSystem.Click(target);
        }

        public static bool Type(string name, string text)
        {
            var target = Find(name, g => g.GetComponent<InputField>() != null || g.GetComponent<TMP_InputField>() != null);
            if (target == null) return false;
            var input = target.GetComponent<InputField>();
            if (input != null) input.Type(text);
            else target.GetComponent<TMP_InputField>().Type(text);
            return true;
        }
    }
}
