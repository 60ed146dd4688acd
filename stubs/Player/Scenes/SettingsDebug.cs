// The host's part: the account area's debug screens. The admin console, a test scene of its own
// ("ConnectToGame", opened from the settings in debug builds): ConnectToGame's sign-in and admin commands with
// the reply printed, VasaPupkinButtons and AutoAuthorization's quick logins, the AuthorizationTest bench and
// DebugShowHide, which cycles which button groups show. On the Authorization scene: DebugAuthorization, which
// fills the login form with a test account and presses its enter, and the Game Center notice
// (WindowIosDontEnterGC). Also the build's second language (Localization/Russian.json).
using System.Collections.Generic;
using System.IO;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.UserData;
using Assets.NetworkApi.Scripts.Api;
using I2.Loc;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ModalQuestionWindow = Assets.AR_RPG.Scripts.Map3d.Windows.ModalQuestionWindow;

namespace Player
{
    public static partial class Boot
    {
        const string ConsoleScene = "ConnectToGame";

        static void RegisterSettings()
        {
            SceneManager.RegisterBuilder(ConsoleScene, BuildConsoleScene);
            var path = Path.Combine(System.AppContext.BaseDirectory, "Localization", "Russian.json");
            var terms = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
            // Dictionary.Remove returns false and does not throw when the file has no "//" key.
            // When it does, that key is dropped so that it is not added as a term.
            terms.Remove("//");
            // I2 Localization's LocalizationManager.AddSource takes a LanguageSourceData. In this
            // stub, it takes a language name and a dictionary from term to text, read here from
            // the JSON file.
            LocalizationManager.AddSource("Russian", terms);
        }

        static void BuildConsoleScene()
        {
            var root = Ui.Root(ConsoleScene);
            var t = root.transform;
            var message = ButtonTexts(Ui.ModalQuestion<ModalQuestionWindow>(t, "ConsoleMessage"));
            var console = root.AddComponent<ConnectToGame>();
            console.apiRequest = root.AddComponent<ApiRequestWWW>();
            console.gameInformationDownloader = Ui.Add<GameInformationDownloader>(t, "ConsoleCatalogues");
            console.gameInformationDownloader.modalQuestionWindow = message;
            console.hideThis = t;
            console.sessionId = Ui.Text(t, "Token");
            console.inWork = Ui.Text(t, "InWork", "Sending…");
            console.lastError = Ui.Text(t, "LastError");

            var showHide = root.AddComponent<DebugShowHide>();
            Ui.Button(t, "DebugButtons", "Show / hide buttons", showHide, "OnPressButton");

            // The sign-ins: by the fields, the fixed test accounts, the quick logins and the auth test bench.
            var logins = Ui.Node(t, "Logins");
            showHide.rootButtonAutoruzation = logins.transform;
            console.login = Ui.Input(logins.transform, "LoginField");
            console.password = Ui.Input(logins.transform, "PasswordField");
            Ui.Button(logins.transform, "ConsoleSignIn", "Sign in", console, "AutorFromInfo");
            Ui.Button(logins.transform, "ConsoleRegister", "Register", console, "OnPressButtonRegistation");
            Ui.Button(logins.transform, "VasaPupkin", "VasaPupkin", console, "AutorizationVasa1");
            Ui.Button(logins.transform, "VasaPupkin2", "VasaPupkin2", console, "AutorizationVasa2");
            Ui.Button(logins.transform, "SampleUser", "SampleUser", console, "AutorizationNikki");

            var quick = Ui.Node(logins.transform, "QuickLogins");
            var vasa = quick.AddComponent<VasaPupkinButtons>();
            vasa.rootButtons = quick.transform;
            vasa.connectToGame = console;
            for (int i = 1; i <= 3; i++) Ui.Button(quick.transform, "QuickLogin" + i, "", null, null);

            var auto = Ui.Node(logins.transform, "AutoLogin").AddComponent<AutoAuthorization>();
            auto.errorWindow = message;
            auto.eventConnect = new AutoAuthorization.EventConnectDebug();
            auto.eventConnect.AddPersistentListener(console, "OnPressCharacter");
            Ui.Button(auto.transform, "TestPlayer", "TestPlayer", auto, "OnPetaPupkin");
            Ui.Button(auto.transform, "TestPlayer2", "TestPlayer2", auto, "OnPetaPupkin2");
            Ui.Button(auto.transform, "TestPlayer3", "TestPlayer3", auto, "OnPetaPupkin3");

            BuildAuthTestBench(logins.transform, message);

            // The admin commands on a character (its id is filled by "Self info").
            var commands = Ui.Node(t, "Commands");
            showHide.rootButtonControll = commands.transform;
            var c = commands.transform;
            Ui.Button(c, "SelfInfo", "Self info", console, "OnPressCharacter");
            console.characterId = Ui.Input(c, "CharacterIdField");
            console.countGoldAdd = Ui.Input(c, "GoldField");
            Ui.Button(c, "AddGold", "Add gold", console, "AddGoldCommand");
            console.countExp = Ui.Input(c, "ExpField");
            Ui.Button(c, "AddExp", "Add experience", console, "AddExpCommand");
            console.dropdownList = Ui.Add<Dropdown>(c, "ItemList");
            Ui.Button(c, "AddItem", "Add the first thing", console, "AddItemCommand");
            Ui.Button(c, "AddFoundationThings", "Add the things to found a place", console, "OnAddThingsToCreatePowerPlace");
            Ui.Button(c, "AddCommissioningThings", "Add the things to build a place", console, "OnAddThingsToAddPowerPlace");
            Ui.Button(c, "ClearInventory", "Clear the inventory", console, "ClearCharInventoryCommand");
            console.effectCharId = Ui.Input(c, "EffectCharacterIdField");
            console.effectName = Ui.Input(c, "EffectStatField");
            Ui.Button(c, "AddEffect", "Add the effect", console, "OnAddTimeEffect");
            Ui.Button(c, "RemoveEffect", "Remove the effect", console, "OnRemoveEffect");
            Ui.Button(c, "SystemMessage", "Send a system message", console, "OnSendMessageSystemMessages");
            Ui.Button(c, "ChatMessages", "Public chat", console, "OnGetAllMessages");
            Ui.Button(c, "SendCoord", "Send the test position", console, "OnSendCoord");

            console.printFields = Ui.Text(t, "Reply");
            Ui.Button(t, "BackToMap", "Back to the map", root.AddComponent<SceneLoader>(), "OpenScene", Scenes.Map3d);
            Ui.Activate();
        }

        /// <summary>AuthorizationTest's buttons (their results go to the log) and AuthTest.</summary>
        static void BuildAuthTestBench(Transform parent, ModalQuestionWindow message)
        {
            var bench = Ui.Node(parent, "AuthBench");
            var t = bench.transform;
            bench.AddComponent<AuthTest>();
            var test = bench.AddComponent<AuthorizationTest>();
            test.authorization = bench.AddComponent<Authorization>();
            test.authorization.modalWindow = message;
            test.autorizationMobileCenter = bench.AddComponent<AuthorizationMobileCenter>();
            test.autorizationMobileCenter.authorization = test.authorization;
            Ui.Button(t, "BenchDeviceToken", "Device token", test, "OnGetTokenDeiveceId");
            Ui.Button(t, "BenchGoogleToken", "Google token", test, "OnGetTokenGooglePlay");
            Ui.Button(t, "BenchPasswordToken", "Password token", test, "OnGetTokenLoginPassword");
            Ui.Button(t, "BenchAttachGoogle", "Attach Google", test, "OnAttachGoogleToken");
            Ui.Button(t, "BenchAttachDevice", "Attach device", test, "OnAttachDeviceId");
            Ui.Button(t, "BenchAttachPassword", "Attach password", test, "OnAttachLoginPassword");
            Ui.Button(t, "BenchDetachGoogle", "Detach Google", test, "OnDeatachGoogleTocken");
            Ui.Button(t, "BenchDetachDevice", "Detach device", test, "OnDeatachDeviceIdTocken");
            Ui.Button(t, "BenchDetachPassword", "Detach password", test, "OnDeatachLoginPassword");
            Ui.Button(t, "BenchUseToken", "Sign in with the token", test, "OnUsingDeviceIdTocken");
            Ui.Button(t, "BenchDisconnect", "Disconnect", test, "OnDisconnect");
        }

        /// <summary>On the Authorization scene: the debug fill of the login form (shown by "DebugLogin" in debug
        /// builds) and the text and button of the Game Center notice.</summary>
        static void BuildAuthorizationDebug(Transform root, UnityAuthorization form, Button enter, WindowIosDontEnterGC gameCenterNotice)
        {
            Ui.Text(gameCenterNotice.transform, "GameCenterText", "You are not signed in to Game Center: your progress stays on this device.");
            Ui.Button(gameCenterNotice.transform, "GameCenterOk", "OK", gameCenterNotice, "OnPressButtonClose");

            var panel = Ui.Node(root, "DebugLogins", false);
            var fill = panel.AddComponent<DebugAuthorization>();
            fill.loginField = form.login;
            fill.passwordField = form.pass;
            fill.buttonEnter = enter;
            Ui.Button(panel.transform, "FillTestPlayer", "TestPlayer", fill, "OnPressPeta");
            Ui.Button(panel.transform, "FillTestPlayer2", "TestPlayer2", fill, "OnPressPeta2");
            Ui.Button(panel.transform, "FillTestPlayer3", "TestPlayer3", fill, "OnPressPeta3");
            var show = Ui.Button(root, "DebugLogin", "Test accounts", fill, "OnPressShowHide");
            show.gameObject.AddComponent<HideIsNoDebug>();
        }
    }
}
