// The host's part: the touch screen's stand-in. A click is a tap on the first active object of
// that name that takes taps (a control, or a 3D object on the screen such as a map marker); typing
// replaces an input field's text as the keyboard would; a hold keeps a finger down on a control until it is lifted.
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
            if (target == null) return Tap(name);
            return EventSystem.Click(target);
        }

        /// <summary>A 3D object on the screen (one with a collider, as a map marker) is tapped where a camera
        /// shows it: the finger is down during the next frame and lifted at its end.</summary>
        static bool Tap(string name)
        {
            var target = Object.FindObjectsOfType<Collider>().Select(c => c.gameObject).FirstOrDefault(g => ScreenPrinter.Shown(g.name) == name);
            if (target == null) return false;
            foreach (var camera in Object.FindObjectsOfType<Camera>())
            {
                var point = ShownPoint(camera, target);
                if (point.z <= 0f || point.x < 0f || point.y < 0f || point.x > Screen.width || point.y > Screen.height) continue;
                Input.SetTouches(new Touch { position = point, phase = TouchPhase.Began });
                PlayerLoop.AtEndOfFrame(() => Input.SetTouches());
                return true;
            }
            return false;
        }

        /// <summary>Where the camera shows the object; where other markers' models overlap it (they stand a few
        /// metres apart), a point near it where it is the first thing the finger's ray meets.</summary>
        static Vector3 ShownPoint(Camera camera, GameObject target)
        {
            var centre = target.transform.position;
            for (int ring = 0; ring <= 4; ring++)
                for (int i = 0; i < (ring == 0 ? 1 : 8); i++)
                {
                    float angle = i * Mathf.PI / 4f, radius = ring * 0.12f * target.transform.lossyScale.x;
                    var point = camera.WorldToScreenPoint(centre + new Vector3(Mathf.Cos(angle) * radius, 0f, Mathf.Sin(angle) * radius));
                    RaycastHit hit;
                    if (Physics.Raycast(camera.ScreenPointToRay(point), out hit) && hit.collider.gameObject == target) return point;
                }
            return camera.WorldToScreenPoint(centre);
        }

        static GameObject held;

        /// <summary>A finger put down on a control (a button held, as PressedButton reads it) and kept there until
        /// Release lifts it.</summary>
        public static bool Press(string name)
        {
            var target = Find(name, g => g.GetComponent<IPointerDownHandler>() != null);
            if (target == null) return false;
            Release();
            ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
            held = target;
            return true;
        }

        /// <summary>Lifts the finger Press put down, if any.</summary>
        public static void Release()
        {
            if (held == null) return;
            var target = held;
            held = null;
            ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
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
