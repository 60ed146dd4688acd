// The host's part: what the account area puts on the map: the player's avatar (AvatarLoader, opens the
// profile) and gold (GoldCounter), the profile window (ProfileController, Profile, Avatar: name, fraction,
// group, avatar change, logout, mail) and the settings window (SettingsMain sound and music, the game service
// link MobileCenter, the language window, VersionSettings with AboutWindow, GetPushId, SendEmail, the lessons
// reset, and in debug builds the way to the admin console).
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.BuildInfo;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Settings;
using Assets.AR_RPG.Scripts.Settings.Language;
using Assets.AR_RPG.Scripts.UI;
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.SceneLoaderScripts;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Avatar = Assets.AR_RPG.Scripts.UserData.Avatar;
using ModalQuestionWindow = Assets.AR_RPG.Scripts.Map3d.Windows.ModalQuestionWindow;

namespace Player
{
    public static partial class Boot
    {
        /// <summary>Under the map's root, so that it hides with the map while another scene is shown.</summary>
        static void BuildAccountHud(Transform mapRoot)
        {
            var t = Ui.Node(mapRoot, "AccountHud").transform;

            var profileButton = Ui.Button(t, "Profile", "Profile", null, null);
            var avatar = profileButton.gameObject.AddComponent<AvatarLoader>();
            avatar.avatarImage = Ui.Image(profileButton.transform, "AvatarImage");
            avatar.waitIndicator = BuildWaitIndicator(profileButton.transform, "AvatarWait", "");
            var gold = Ui.Add<GoldCounter>(t, "Gold");
            Ui.Text(gold.transform, "GoldLabel", "Gold:");
            SetSerialized(gold, "moneyText", Ui.Text(gold.transform, "GoldAmount"));
            var settingsButton = Ui.Button(t, "Settings", "Settings", null, null);

            // A fresh window each time, as a prefab instance: its Awake shows the active character.
            GameObject profile = null;
            profileButton.onClick.AddListener(() =>
            {
                if (profile != null) Object.Destroy(profile);
                profile = BuildProfileWindow(t);
                profile.SetActive(true);
            });
            // Unity has no runtime AddPersistentListener, since its UnityEventTools version is
            // editor-only and takes a delegate. Here an event is wired by a target and a method
            // name, with an optional argument, the way a saved scene stores a persistent call.
            settingsButton.onClick.AddPersistentListener(BuildSettingsWindow(t), "SetActive", true);
        }

        static GameObject BuildProfileWindow(Transform parent)
        {
            var window = Ui.Node(parent, "ProfileWindow", false);
            var t = window.transform;
            Ui.Text(t, "ProfileTitle", "Profile");
            var wait = BuildWaitIndicator(t, "ProfileWait", "Please wait…");
            var controller = window.AddComponent<ProfileController>();
            var profile = window.AddComponent<Profile>();
            controller.profile = profile;
            profile.controller = controller;
            profile.waitIndicator = wait;
            profile.modalWindow = ButtonTexts(Ui.ModalQuestion<ModalQuestionWindow>(t, "ProfileMessage"));
            profile.characterCreationScene = Ui.Add<SelectSceneLoader>(t, "CreatorScene");
            profile.characterCreationScene.sceneName = "CharacterCreator";

            var picture = Ui.Image(t, "ProfileAvatar");
            controller.avatarLoader = picture.gameObject.AddComponent<AvatarLoader>();
            controller.avatarLoader.avatarImage = picture;
            controller.avatarLoader.waitIndicator = wait;
            controller.nickname = Ui.Text(t, "ProfileName");
            controller.fraction = Ui.Text(t, "ProfileFraction").gameObject.AddComponent<Localize>();
            controller.group = Ui.Node(t, "ProfileGroup");
            Ui.Text(controller.group.transform, "ProfileGroupLabel", "Group:");
            controller.groupName = Ui.Text(controller.group.transform, "ProfileGroupName");

            // The avatars of the character's fraction and sex, as in the creator; "Save avatar" sends the chosen one.
            var avatarPanel = Ui.Node(t, "ProfileAvatars");
            var avatar = avatarPanel.AddComponent<Avatar>();
            controller.avatar = avatar;
            avatar.waitIndicator = wait;
            avatar.image = new Avatar.AvatarInfo[3];
            for (int i = 0; i < avatar.image.Length; i++)
            {
                var button = Ui.Button(avatarPanel.transform, "ProfileAvatar" + (i + 1), "Avatar " + (i + 1), avatar, "Select", i);
                avatar.image[i] = new Avatar.AvatarInfo { url = string.Empty, image = Ui.Image(button.transform, "Picture") };
            }
            avatar.imgPicker = avatarPanel.AddComponent<ImagePicker>();
            avatar.imgPicker.type = ImagePicker.TypeOfImages.avatar;
            avatar.imgPicker.targetImage = Ui.Image(avatarPanel.transform, "Photo");
            avatar.btnEndEdit = Ui.Button(avatarPanel.transform, "SaveAvatar", "Save avatar", avatar, "EndEdit");

            var logout = ButtonTexts(Ui.ModalQuestion<ModalQuestionWindow>(t, "LogoutWindow"));
            logout.textMessage.text = "Log out of this character?";
            logout.textLeftButton.text = "No";
            logout.textRightButton.text = "Yes";
            logout.buttonLeftButton.name = "LogoutNo";
            logout.buttonRightButton.name = "LogoutYes";
            controller.logoutWindow = logout;
            Ui.Button(t, "Logout", "Log out", controller, "Logout");
            Ui.Button(t, "WriteToUs", "Write to us", controller, "SendEmail");
            Ui.Button(t, "CloseProfile", "Close", null, null).onClick.AddPersistentListener(window, "SetActive", false);
            return window;
        }

        static GameObject BuildSettingsWindow(Transform parent)
        {
            var window = Ui.Node(parent, "SettingsWindow", false);
            var t = window.transform;
            Ui.Text(t, "SettingsTitle", "Settings");
            var message = ButtonTexts(Ui.ModalQuestion<ModalQuestionWindow>(t, "SettingsMessage"));
            message.textCenterButton.text = "OK";
            var wait = BuildWaitIndicator(t, "SettingsWait", "Please wait…");

            var settings = window.AddComponent<SettingsMain>();
            settings.modalQuestionWindow = message;
            settings.resetLearn = "Start the lessons again?";
            settings.musicToggle = Ui.Add<Toggle>(t, "Music");
            Ui.Text(settings.musicToggle.transform, "MusicLabel", "Music");
            settings.musicToggle.onValueChanged.AddPersistentListener(settings, "ToggleMusic");
            settings.soundToggle = Ui.Add<Toggle>(t, "Sound");
            Ui.Text(settings.soundToggle.transform, "SoundLabel", "Sound");
            settings.soundToggle.onValueChanged.AddPersistentListener(settings, "ToggleSound");
            Ui.Button(t, "ResetLessons", "Start the lessons again", settings, "OnResetLearn");

            BuildGameServicePanel(t, message, wait);

            var languages = BuildLanguageWindow(t);
            Ui.Button(t, "Language", "Language", languages, "Show");

            Ui.Button(t, "Feedback", "Feedback", window.AddComponent<SendEmail>(), "OnSendEmail");
            Ui.Button(t, "PushId", "Send the push id", window.AddComponent<GetPushId>(), "OnGetPushId");

            // The version label: three taps open the device info, and from there the About page.
            var about = Ui.Add<AboutWindow>(t, "AboutWindow", false);
            Ui.Text(about.transform, "AboutText", "An augmented reality role-playing game: walk your town, take its places of power, fight in the arena.");
            Ui.Button(about.transform, "CloseAbout", "Close", about, "Hide");
            var version = Ui.Button(t, "Version", "", null, null);
            var versionText = version.GetComponentInChildren<Text>(true);
            var versionSettings = versionText.gameObject.AddComponent<VersionSettings>();
            versionSettings.buildInfoAsset = ScriptableObject.CreateInstance<BuildInfoAsset>();
            versionSettings.buildInfoAsset.protocol = protocol;
            versionSettings.buildInfoAsset.androidVersion = Application.version;
            versionSettings.buildInfoAsset.cloudeBuildNumber = 1;
            versionSettings.buildInfoAsset.dateBuild = "2019-01-01";
            versionSettings.aboutWindow = about;
            var info = ButtonTexts(Ui.ModalQuestion<ModalQuestionWindow>(t, "DeviceInfo"));
            info.buttonLeftButton.name = "ShowAbout";
            info.buttonRightButton.name = "MailPushToken";
            versionSettings.windowInfo = info;
            version.onClick.AddPersistentListener(versionSettings, "ShowAllInfo");

            var debug = Ui.Node(t, "DebugTools");
            debug.AddComponent<HideIsNoDebug>();
            Ui.Button(debug.transform, "AdminConsole", "Admin console", debug.AddComponent<SceneLoader>(), "OpenScene", ConsoleScene);

            Ui.Button(t, "CloseSettings", "Close", null, null).onClick.AddPersistentListener(window, "SetActive", false);
            return window;
        }

        /// <summary>MobileCenter: whether the account is linked to the phone's game service, and the button that
        /// links, unlinks or switches; a switch starts the game again from the start scene.</summary>
        static void BuildGameServicePanel(Transform parent, ModalQuestionWindow message, WaitIndicator wait)
        {
            var panel = Ui.Node(parent, "GameService");
            var t = panel.transform;
            var center = panel.AddComponent<MobileCenter>();
            center.textLabel = Ui.Text(t, "GameServiceState");
            center.imageAndroidCenterOn = Ui.Image(t, "GooglePlayOn").gameObject;
            center.imageAndroidCenterOff = Ui.Image(t, "GooglePlayOff").gameObject;
            center.imageIosCenterOn = Ui.Image(t, "GameCenterOn").gameObject;
            center.imageIosCenterOff = Ui.Image(t, "GameCenterOff").gameObject;
            center.authorization = panel.AddComponent<Authorization>();
            center.authorization.modalWindow = message;
            center.autorizationMoblieCenter = panel.AddComponent<AuthorizationMobileCenter>();
            center.autorizationMoblieCenter.authorization = center.authorization;
            center.modalWindow = message;
            center.waitIndicator = wait;
            center.startScene = Ui.Add<SelectSceneLoader>(t, "StartScene");
            center.startScene.sceneName = "StartScene";
            Ui.Button(t, "GameServiceLink", "Link / switch", center, "OnPressSwitchAutorization");
        }

        /// <summary>WindowSelectLanguge: a button per language of the build (LanguageSelect marks the current one);
        /// closing it sends the language to the server.</summary>
        static WindowSelectLanguge BuildLanguageWindow(Transform parent)
        {
            var window = Window<WindowSelectLanguge>(parent, "LanguageWindow", "Language");
            window.sendMesageSetLanguage = window.gameObject.AddComponent<SendMesageSetLanguage>();
            var select = Ui.Add<LanguageSelect>(window.rootWindow, "Languages");
            string[,] languages = { { "English", "English" }, { "Russian", "Русский" } };
            select.languageButtons = new LanguageButton[languages.GetLength(0)];
            for (int i = 0; i < select.languageButtons.Length; i++)
            {
                var button = Ui.Button(select.transform, languages[i, 0], languages[i, 1], null, null).gameObject.AddComponent<LanguageButton>();
                button.setLanguage = button.gameObject.AddComponent<SetLanguage>();
                button.setLanguage._Language = languages[i, 0];
                button.imageSelect = Ui.Image(button.transform, "Selected");
                button.OnPressLanguage = new LanguageButton.PressLanguage();
                button.OnPressLanguage.AddPersistentListener(select, "OnPressButton");
                select.languageButtons[i] = button;
            }
            Ui.Button(window.rootWindow, "LanguageClose", "Close", window, "OnPressClose");
            return window;
        }
    }
}
