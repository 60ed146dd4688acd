// The host's part: what the tutorial's scenes share: its data files (the follow bot's character info and attack,
// the first bot's battle, the arena lesson's battle: TextAssets the scenes' steps hold, read from the main
// code's src/Assets/AR_RPG/Resources/Tutorial), the tutorial's overlay (TutorialGameInterface: the backgrounds,
// the holes that show one element, the mentor's dialog left and right of the mentor), the TutorialStartStep
// that plays a scene's part of the tutorial, and the parts its step lists are made of. The scenes' own parts
// are in TutorialMap.cs, TutorialArena.cs and TutorialLessons.cs.
using System.IO;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Tutorial;
using Assets.AR_RPG.Scripts.Tutorial.Steps;
using UnityEngine;
using UnityEngine.UI;
using Background = Assets.AR_RPG.Scripts.Tutorial.TutorialGameInterface.TypeBackground;
using Mentor = Assets.AR_RPG.Scripts.Tutorial.ModaInfoTextLearningWindow.MentorPosition;
using Anchor = Assets.AR_RPG.Scripts.Tutorial.ModaInfoTextLearningWindow.WindowAnchorPosition;

namespace Player
{
    public static partial class Boot
    {
        /// <summary>The tutorial's data files, by Resources path ("Tutorial/Name" is Resources/Tutorial/Name.json).</summary>
        public const string FollowBotCharInfo = "Tutorial/FollowBotCharInfo";
        public const string FollowBotAttack = "Tutorial/FollowBotAttack";
        public const string FirstBotBattle = "Tutorial/FirstBotBattle";
        public const string ArenaLessonBattle = "Tutorial/ArenaLessonBattle";

        static void RegisterTutorial()
        {
            foreach (var path in new[] { FollowBotCharInfo, FollowBotAttack, FirstBotBattle, ArenaLessonBattle })
            {
                string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".json");
                Resources.Register(path, () => new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) });
            }
        }

        /// <summary>The tutorial's overlay, hidden until a step shows it; drawn over what comes before it.</summary>
        static TutorialGameInterface BuildTutorialInterface(Transform parent)
        {
            var ui = Ui.Add<TutorialGameInterface>(parent, "Tutorial", false);
            var t = ui.transform;
            ui.backgroundNoShaded = Ui.Node(t, "TutorialClear", false).transform;
            ui.backgroundShaded = TutorialShade(t, "TutorialShade");
            ui.backgroundHoley = TutorialShade(t, "TutorialHole");
            ui.backgroundHoleyWorkshop = TutorialShade(t, "TutorialHoleWorkshop");
            ui.backgroundHoleyInventory = TutorialShade(t, "TutorialHoleInventory");
            ui.backgroundHoleyFindPowerPlace = TutorialShade(t, "TutorialHolePowerPlace");

            // The shade's hole that follows a list row (TutorialHoleyToElement), and the frame over one element (ViewHole).
            var element = Ui.Add<TutorialHoleyToElement>(t, "RowHighlight", false);
            element.rootHole = (RectTransform)Ui.Image(element.transform, "RowHighlightFrame").transform;
            ui.tutorialHoleyToElement = element;
            var view = Ui.Add<ViewHole>(t, "Highlight", false);
            view.thisRect = (RectTransform)view.transform;
            Ui.Image(view.transform, "HighlightFrame");
            ui.viewHole = view;

            var mentor = Ui.Add<ModaInfoTextLearningWindow>(t, "MentorDialog");
            mentor.modalTraiingWindowLeft = MentorWindow(mentor.transform, "MentorLeft");
            mentor.modalTraiingWindowRight = MentorWindow(mentor.transform, "MentorRight");
            ui.modaInfoTextLearningWindow = mentor;
            return ui;
        }

        static Transform TutorialShade(Transform parent, string name)
        {
            var shade = Ui.Node(parent, name, false);
            shade.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.6f);
            return shade.transform;
        }

        /// <summary>The mentor's dialog on one side: the mentor, the text, the one button (hidden while the step waits
        /// for a tap elsewhere). The holder stays active (it plays the scale-in); its root shows and hides.</summary>
        static ModalTraiingWindow MentorWindow(Transform parent, string name)
        {
            var window = Ui.Add<ModalTraiingWindow>(parent, name);
            window.root = Ui.Node(window.transform, name + "Root", false).transform;
            window.windowRoot = Ui.Node(window.root, name + "Window").transform;
            Ui.Image(window.windowRoot, "MentorPortrait");
            window.textInWindow = Ui.Text(window.windowRoot, "Mentor");
            var next = Ui.Button(window.windowRoot, "MentorNext", "", window, "PressButton");
            window.buttonRoot = next.transform;
            window.textButton = next.GetComponentInChildren<Text>(true);
            return window;
        }

        /// <summary>The scene's TutorialStartStep (it starts the local hook server on its first step); each entry
        /// is (main step, sub step, steps).</summary>
        static TutorialStartStep TutorialStart(Transform parent, params object[] entries)
        {
            var start = Ui.Add<TutorialStartStep>(parent, "TutorialStart");
            start.isSartHookServer = true;
            var list = new TutorialStartStep.TutorialSubStep[entries.Length / 3];
            for (int i = 0; i < list.Length; i++)
                list[i] = new TutorialStartStep.TutorialSubStep
                {
                    mainStep = (int)entries[i * 3], subStep = (int)entries[i * 3 + 1], steps = (TutorialSteps)entries[i * 3 + 2],
                };
            start.tutorialSubSteps = list;
            return start;
        }

        /// <summary>A list of steps, played in the order they are added.</summary>
        static TutorialSteps TutorialStepList(Transform parent, string name, TutorialGameInterface ui)
        {
            var steps = Ui.Add<TutorialSteps>(parent, name);
            steps.learningGameInterface = ui;
            return steps;
        }

        static T Step<T>(TutorialSteps steps) where T : TutorialStepBase
        {
            return Ui.Add<T>(steps.transform, typeof(T).Name);
        }

        /// <summary>A step that shows the mentor saying the term Tutorial/{term}, with a Next button (or the term
        /// Tutorial/{button}).</summary>
        static T Say<T>(TutorialSteps steps, string term, string button = "next", Mentor mentor = Mentor.Left,
            Anchor anchor = Anchor.Center, Background background = Background.Shaded) where T : TSShowInfoWindow
        {
            var step = Step<T>(steps);
            step.textMessageWindowL = new LString { term = "Tutorial/" + term };
            step.textButtonL = new LString { term = "Tutorial/" + button };
            step.mentorPosition = mentor;
            step.anchorPosition = anchor;
            step.typeBackground = background;
            return step;
        }

        static TSShowInfoWindow Say(TutorialSteps steps, string term, string button = "next", Mentor mentor = Mentor.Left)
        {
            return Say<TSShowInfoWindow>(steps, term, button, mentor);
        }

        static TSWait Wait(TutorialSteps steps, float seconds)
        {
            var wait = Step<TSWait>(steps);
            wait.waitTime = seconds;
            return wait;
        }

        /// <summary>The mentor asks for a tap on a button of the scene, and the tutorial goes on when it is tapped.</summary>
        static TSWindowWaitPressButton SayAndWaitFor(TutorialSteps steps, string term, Button button, Anchor anchor = Anchor.Top)
        {
            var step = Say<TSWindowWaitPressButton>(steps, term, "next", Mentor.Left, anchor, Background.NoShaded);
            step.button = button;
            return step;
        }

        static Transform FindNamed(Transform root, string name)
        {
            foreach (var t in root.GetComponentsInChildren<Transform>(true))
                if (t.name == name) return t;
            return null;
        }

        static Button FindButton(Transform root, string name)
        {
            foreach (var button in root.GetComponentsInChildren<Button>(true))
                if (button.name == name) return button;
            return null;
        }
    }
}
