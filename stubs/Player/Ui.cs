// The host's part: builds the objects a scene or prefab holds, the way the editor would have saved
// them. Art is blank; names are what the screen shows and what `click` and `type` take.
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Ui
    {
        static readonly List<GameObject> pendingRoots = new List<GameObject>();

        /// <summary>A scene root, kept inactive until Activate so that no Awake runs before the wiring is done.</summary>
        public static GameObject Root(string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.SetActive(false);
            pendingRoots.Add(go);
            return go;
        }

        /// <summary>Activates the roots made since the last call, as a loaded scene wakes its objects.</summary>
        public static void Activate()
        {
            var roots = pendingRoots.ToArray();
            pendingRoots.Clear();
            foreach (var root in roots) if (root != null) root.SetActive(true);
        }

        public static GameObject Node(Transform parent, string name, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        public static T Add<T>(Transform parent, string name, bool active = true) where T : Component
        {
            return Node(parent, name, active).AddComponent<T>();
        }

        public static Text Text(Transform parent, string name, string text = "")
        {
            var t = Add<Text>(parent, name);
            t.text = text;
            return t;
        }

        public static Image Image(Transform parent, string name)
        {
            return Add<Image>(parent, name);
        }

        /// <summary>A button whose click calls target.method(args), as a scene's persistent call does.</summary>
        public static Button Button(Transform parent, string name, string label, Object target, string method, params object[] args)
        {
            var button = Add<Button>(parent, name);
            button.targetGraphic = button.gameObject.AddComponent<Image>();
            Text(button.transform, "Label", label);
            if (target != null) button.onClick.AddPersistentListener(target, method, args);
            return button;
        }

        public static InputField Input(Transform parent, string name, string text = "")
        {
            var input = Add<InputField>(parent, name);
            input.textComponent = Text(input.transform, "Text");
            input.text = text;
            return input;
        }

        public static ProgressLine ProgressLine(Transform parent, string name)
        {
            var line = Add<ProgressLine>(parent, name);
            line.imageProgress = Image(line.transform, "Fill");
            return line;
        }

        /// <summary>A list pulled down to refresh, with the marker its pull animates.</summary>
        public static Assets.AR_RPG.Scripts.UI.ScrollRectPullUpdate PullScroll(Transform parent, string name)
        {
            var pull = Add<Assets.AR_RPG.Scripts.UI.ScrollRectPullUpdate>(parent, name);
            pull.offsetTrigerUpdate = 100f;
            pull.markerRect = (RectTransform)Node(pull.transform, "PullMarker").transform;
            pull.animationMarker = pull.markerRect.gameObject.AddComponent<Assets.AR_RPG.Scripts.Utils.AnimationToTime.AnimationToTime>();
            pull.animationMarker.animator = pull.markerRect.gameObject.AddComponent<Animator>();
            pull.animationMarker.animationName = "Pull";
            return pull;
        }

        /// <summary>The message box the game shows questions and errors in (root, three buttons, close).</summary>
        public static T ModalQuestion<T>(Transform parent, string name) where T : ModalQuestionWindow
        {
            var holder = Node(parent, name);
            var window = holder.AddComponent<T>();
            window.canvasScaler = holder.AddComponent<CanvasScaler>();
            window.root = Node(holder.transform, "Root", false).transform;
            window.windowRoot = Node(window.root, "Window").transform;
            window.backgroundSize = (RectTransform)window.windowRoot;
            window.contentScrollerRoot = (RectTransform)Node(window.windowRoot, "Content").transform;
            window.textMessage = Text(window.contentScrollerRoot, "Message");
            var left = Button(window.windowRoot, name + "Left", "", window, "OnPressButton", 0);
            var right = Button(window.windowRoot, name + "Right", "", window, "OnPressButton", 1);
            var center = Button(window.windowRoot, name + "Ok", "", window, "OnPressButton", 2);
            Button(window.windowRoot, name + "Close", "x", window, "OnPressButton", 3);
            window.buttonLeftButton = left.transform; window.textLeftButton = left.GetComponentInChildren<Text>(true);
            window.buttonRightButton = right.transform; window.textRightButton = right.GetComponentInChildren<Text>(true);
            window.buttonCenterButton = center.transform; window.textCenterButton = center.GetComponentInChildren<Text>(true);
            return window;
        }
    }
}
