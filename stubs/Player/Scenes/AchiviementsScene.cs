// The host's part: the "Achiviements" scene (the spelling of Scenes.Achiviements): the character's
// achievements, one row each (name, cups, value / next target), a tap on a row opens its info window.
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Achiviements;
using UnityEngine;

namespace Player
{
    public static partial class Boot
    {
        static void BuildAchiviementsScene()
        {
            var root = Ui.Root(Scenes.Achiviements);
            Ui.Text(root.transform, "Title", "Achievements");

            Transform itemPrefab;
            using (PlayerLoop.AssetScope()) itemPrefab = AchievementRowPrefab();
            var scroller = Scroller<AchiviementsScroller, AchiviementsScrollerItem>(root.transform, "AchievementList", itemPrefab);

            var window = Window<AchiviementsWindowInfo>(root.transform, "AchievementInfo", null);
            window.textName = Ui.Text(window.rootWindow, "AchievementTitle");
            window.achiviementsImageStars = Cups(window.rootWindow);
            window.textDescription = Ui.Text(window.rootWindow, "AchievementText");
            SoundButton(Ui.Button(window.rootWindow, "AchievementInfoClose", "Close", window, "OnPressClose"));

            SoundButton(Ui.Button(root.transform, "Back", "Back", root.AddComponent<SceneLoader>(), "OpenScene", Scenes.Map3d));

            // Last, so that the list and the window have woken when it starts.
            var main = Ui.Add<AchiviementsMain>(root.transform, "AchiviementsMain");
            main.scroller = scroller;
            main.achiviementsWindowInfo = window;
            Ui.Activate();
        }

        /// <summary>One row: the whole row is the button (OnPressMy) that shows its name and progress.</summary>
        static Transform AchievementRowPrefab()
        {
            var root = new GameObject("AchievementRow", typeof(RectTransform));
            var item = root.AddComponent<AchiviementsScrollerItem>();
            var button = Ui.Button(root.transform, "Achievement", "", item, "OnPressMy");
            SoundButton(button);
            item.textLabel = Ui.Text(button.transform, "AchievementName");
            item.progressText = Ui.Text(button.transform, "Progress");
            item.achiviementsImageStars = Cups(root.transform);
            return root.transform;
        }

        /// <summary>The cup images, one shown per level (none, 1, 2, 3 cups).</summary>
        static AchiviementsImageStars Cups(Transform parent)
        {
            var stars = Ui.Add<AchiviementsImageStars>(parent, "Cups");
            stars.imagesCup = new Transform[4];
            for (int i = 0; i < stars.imagesCup.Length; i++) stars.imagesCup[i] = Ui.Image(stars.transform, "Cups" + i).transform;
            return stars;
        }

        /// <summary>The click sound of the game's buttons.</summary>
        static void SoundButton(UnityEngine.UI.Button button)
        {
            button.gameObject.AddComponent<ButtonSound>();
        }
    }
}
