/*
 * End-to-end tests of sign-in, account linking, logout, language and the admin console. Each test
 * drives the game client through taps and typing, while a game server records the requests it
 * receives. A test first prepares accounts in Server.State under its lock, then starts the client.
 * It asserts on the scene, the screen text and Server.ReceivedNamed. The private helpers chain:
 * OpenTheAdminConsole begins with OpenTheMapAsANewPlayer, and AccountOfTheToken maps the client's
 * current token back to the server's account object.
 */
using System;
using System.Linq;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.SavePrefs;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AccountTests : GameHarness
    {
        /// <summary>
        /// Sets and saves the accepted-agreement flag; every test that calls it does so before
        /// Start, so the saved value is in place when the client first reads its settings.
        /// </summary>
        void AgreementAlreadyAccepted()
        {
            SavedSettings.isAgreementAccepted = true;
            SavedSettings.Save(false);
        }

        /// <summary>From the first start to a new character on the map, as a new player.</summary>
        void OpenTheMapAsANewPlayer()
        {
            NewPlayerOnTheMap();
        }

        /// <summary>
        /// Reaches the admin console as a player would: a new character on the map, then Settings
        /// and AdminConsole, which must land on the ConnectToGame scene. The debug-button tests
        /// below all begin here.
        /// </summary>
        void OpenTheAdminConsole()
        {
            OpenTheMapAsANewPlayer();
            Assert.True(Click("Settings"));
            Assert.True(Click("AdminConsole"));
            Assert.True(SceneIs("ConnectToGame"));
        }

        /// <summary>
        /// Looks up the server's account for the token the client holds now, under the state lock
        /// because the server changes the same state. The result can be null before a sign-in
        /// completes, which the quick-login test allows for with ?..
        /// </summary>
        Account AccountOfTheToken()
        {
            lock (Server.State) return Server.State.FindByToken(GlobalApiValues.token);
        }

        /// <summary>Runs with the sign-in stand-in's local user set (GAME_SIGNIN_USER), as a phone signed in to its game service.</summary>
        static void SignedInAs(string user, Action run)
        {
            // Keeps the previous value so the finally block can put it back even when run throws;
            // restoring a null value removes the variable, so later tests see no signed-in user.
            string before = Environment.GetEnvironmentVariable("GAME_SIGNIN_USER");
            Environment.SetEnvironmentVariable("GAME_SIGNIN_USER", user);
            try { run(); }
            finally { Environment.SetEnvironmentVariable("GAME_SIGNIN_USER", before); }
        }

        /// <summary>
        /// The account is created directly in server state, then signed in to with its own login
        /// and password. Success is checked three ways: the creator scene opens, the token resolves
        /// to that account object, and game.get_self_info arrives under its id.
        /// </summary>
        [Fact]
        public void PasswordLoginRoutesLikeTheDeviceLogin()
        {
            // When Isolated.Run returns true the test returns at once; the steps below run only
            // when it returns false.
            if (Isolated.Run(this)) return;
            Account neo;
            lock (Server.State) neo = Server.State.AddAccount("neo", "matrix");
            AgreementAlreadyAccepted();
            Start();
            Assert.True(SceneIs("Authorization"));

            Player.Touchscreen.Type("LoginName", "neo");
            Player.Touchscreen.Type("Password", "matrix");
            Assert.True(Click("SignIn"));

            Assert.True(SceneIs("CharacterCreator", 30f));
            // Assert.Same rather than Equal: the token must map to the very account object created
            // above.
            Assert.Same(neo, AccountOfTheToken());
            Assert.Contains(Server.ReceivedNamed("game.get_self_info"), r => r.AccountId == neo.Id);
        }

        /// <summary>
        /// The typed password differs from the stored one. The client shows the server's message
        /// text, and exactly one auth.login is sent for the single tap.
        /// </summary>
        [Fact]
        public void AWrongPasswordShowsTheServersMessage()
        {
            if (Isolated.Run(this)) return;
            lock (Server.State) Server.State.AddAccount("neo", "matrix");
            AgreementAlreadyAccepted();
            Start();
            Assert.True(SceneIs("Authorization"));

            Player.Touchscreen.Type("LoginName", "neo");
            Player.Touchscreen.Type("Password", "blue pill");
            Assert.True(Click("SignIn"));

            Assert.True(RunUntil(() => Screen.Contains("Message: Wrong login or password")));
            Assert.Single(Server.ReceivedNamed("auth.login"));
        }

        /// <summary>
        /// The account already holds a google_play_games link keyed local-auth:morpheus, and the
        /// client runs signed in as that user. The attach therefore meets an existing profile, and
        /// the client asks whether to use it.
        /// </summary>
        [Fact]
        public void AttachAnsweredWith44AndYesSignsInThroughPlayGamesWithIsAutorizationTo2()
        {
            if (Isolated.Run(this)) return;
            Account morpheus;
            lock (Server.State)
            {
                morpheus = Server.State.AddAccount();
                morpheus.Auths.Add(new AuthLink { Id = Server.State.NewId(), Type = "google_play_games", Key = "local-auth:morpheus" });
            }
            SignedInAs("morpheus", () =>
            {
                AgreementAlreadyAccepted();
                Start();
                Assert.True(RunUntil(() => Screen.Contains("Your Google Play account already has a game profile"), 30f));
                // Single: this first start sends exactly one attach, typed google_play_games.
                var attach = Server.ReceivedNamed("auth.attach").Single().Data;
                Assert.Equal("google_play_games", attach.GetString("type"));

                // The error window's right-hand button accepts the existing profile. Afterwards
                // the token maps to that account, and isAutorizationTo is 2 both in memory and in
                // PlayerPrefs, so the relaunch starts with it saved.
                Assert.True(Click("ErrorWindowRight"));

                Assert.True(SceneIs("CharacterCreator", 30f));
                Assert.Same(morpheus, AccountOfTheToken());
                Assert.Equal(2, SavedSettings.isAutorizationTo);
                Assert.Equal(2, PlayerPrefs.GetInt("SavedSettings.isAutorizationTo"));

                // Starts the client again through ReturningWith2GoesOn. The asserts after
                // SignedInAs count the requests of both starts together.
                Isolated.Relaunch(this, nameof(ReturningWith2GoesOn));
            });
            // Returning with 2: auth.gpg straight away, no attach.
            Assert.Equal(2, Server.ReceivedNamed("auth.gpg").Length);
            Assert.Single(Server.ReceivedNamed("auth.attach"));
        }

        /// <summary>
        /// Carries no [Fact]; Isolated.Relaunch above runs it as the second start, which only has
        /// to reach the creator scene within 30 seconds.
        /// </summary>
        public void ReturningWith2GoesOn()
        {
            Start();
            Assert.True(SceneIs("CharacterCreator", 30f));
        }

        [Fact]
        public void WithoutPlayGamesClosingTheInstallWindowGoesOnWithTheDeviceAccount()
        {
            if (Isolated.Run(this)) return;
            // With the Play Games package taken out of AndroidJavaObject.installedPackages, the
            // client offers to install it. Closing that window keeps the device account, so
            // isAutorizationTo is 1 and no attach is sent.
            AndroidJavaObject.installedPackages.Remove("com.google.android.play.games");
            AgreementAlreadyAccepted();
            Start();
            Assert.True(RunUntil(() => Screen.Contains("Install Google Play Games"), 30f));

            Assert.True(Click("ErrorWindowClose"));

            Assert.True(SceneIs("CharacterCreator", 30f));
            Assert.Equal(1, SavedSettings.isAutorizationTo);
            Assert.Empty(Server.ReceivedNamed("auth.attach"));
        }

        [Fact]
        public void OnIosGameCenterIsAttachedWithItsParams()
        {
            if (Isolated.Run(this)) return;
            // With Application.platform set to iPhone, the attach is typed game_center. Its data
            // carries the signed-in user as playerId, the app's identifier as bundleId and a
            // non-empty signature. The server then holds a game_center link keyed by that user.
            Application.platform = RuntimePlatform.IPhonePlayer;
            SignedInAs("neo", () =>
            {
                AgreementAlreadyAccepted();
                Start();
                Assert.True(SceneIs("CharacterCreator", 30f));
            });

            var attach = Server.ReceivedNamed("auth.attach").Single().Data;
            Assert.Equal("game_center", attach.GetString("type"));
            var data = attach["data"].AsObject();
            Assert.Equal("neo", data.GetString("playerId"));
            Assert.Equal(Application.identifier, data.GetString("bundleId"));
            Assert.False(string.IsNullOrEmpty(data.GetString("signature")));
            // The lock covers reading Auths, a list the server changes.
            lock (Server.State) Assert.Contains(AccountOfTheToken().Auths, l => l.Type == "game_center" && l.Key == "neo");
        }

        /// <summary>
        /// After logout, the creator still lists the first character in slot 1. A second character
        /// made in slot 2 becomes the active one: the profile then shows its name and its fraction.
        /// </summary>
        [Fact]
        public void LogoutReturnsToTheCreatorAndTheProfileThenShowsTheNextCharacter()
        {
            if (Isolated.Run(this)) return;
            OpenTheMapAsANewPlayer();
            Assert.True(Click("Profile"));
            Assert.True(RunUntil(() => Screen.Contains("ProfileName: Neo")));

            Assert.True(Click("Logout"));
            Assert.True(Click("LogoutYes"));

            Assert.True(SceneIs("CharacterCreator", 30f));
            Assert.Single(Server.ReceivedNamed("game.logout"));
            Assert.True(RunUntil(() => Screen.Contains("Slot1 Neo")));

            Assert.True(Click("Slot2"));
            Assert.True(Click("NewCharacter"), Screen);
            Assert.True(Click("Witch"));
            Player.Touchscreen.Type("Nickname", "Trinity");
            Assert.True(Click("Create"));
            Assert.True(SceneIs(Scenes.Map3d, 30f));
            Assert.True(Click("Profile"));
            Assert.True(RunUntil(() => Screen.Contains("ProfileName: Trinity") && Screen.Contains("ProfileFraction: Witch")), Screen);
        }

        /// <summary>
        /// Picking Russian and closing the window sends exactly one game.set_language with that
        /// language. It also switches I2 Localization's current language and redraws the game
        /// service state in Russian.
        /// </summary>
        [Fact]
        public void ChangingTheLanguageSendsSetLanguageWithTheNewLanguage()
        {
            if (Isolated.Run(this)) return;
            OpenTheMapAsANewPlayer();
            Assert.True(Click("Settings"));
            Assert.True(Click("Language"));

            Assert.True(Click("Russian"));
            Assert.True(Click("LanguageClose"));

            Assert.True(RunUntil(() => Server.ReceivedNamed("game.set_language").Length > 0));
            Assert.Equal("Russian", Server.ReceivedNamed("game.set_language").Single().Data.GetString("language"));
            Assert.Equal("Russian", I2.Loc.LocalizationManager.CurrentLanguage);
            Assert.Contains("GameServiceState: Не привязан к Google Play", Screen);
        }

        [Fact]
        public void AutoAuthorizationsDebugLoginRaisesEventConnect()
        {
            if (Isolated.Run(this)) return;
            OpenTheAdminConsole();
            Assert.True(Click("DebugButtons"));
            bool connected = false;
            // The listener is added before the tap so that the eventConnect raised by the debug
            // login cannot be missed. The login goes through auth.login, using the button's name
            // as the login.
            UnityEngine.Object.FindObjectOfType<AutoAuthorization>().eventConnect.AddListener(() => connected = true);

            Assert.True(Click("TestPlayer2"));

            Assert.True(RunUntil(() => connected), Screen);
            Assert.Equal("TestPlayer2", AccountOfTheToken().Login);
            Assert.Equal("TestPlayer2", Server.ReceivedNamed("auth.login").Single().Data.GetString("login"));
        }

        [Fact]
        public void AConsoleQuickLoginsSelfInfoShowsThatTestAccount()
        {
            if (Isolated.Run(this)) return;
            OpenTheAdminConsole();
            // In these tests the count of DebugButtons taps picks the page: one shows TestPlayer2,
            // two show SelfInfo and AddGold, and three show the quick-login list.
            Assert.True(Click("DebugButtons"));
            Assert.True(Click("DebugButtons"));
            Assert.True(Click("DebugButtons"));

            Assert.True(RunUntil(() => Screen.Contains("<QuickLogin1: PetaPupkin>")));
            Assert.True(Click("QuickLogin1"));

            // ?. because the token can map to no account while the quick login is still under way.
            // The account id is read once the login matches, and self info must then arrive under
            // that id.
            Assert.True(RunUntil(() => AccountOfTheToken()?.Login == "PetaPupkin"), Screen);
            long peta = AccountOfTheToken().Id;
            Assert.True(RunUntil(() => Server.ReceivedNamed("game.get_self_info").Any(r => r.AccountId == peta)), Screen);
            Assert.True(RunUntil(() => Screen.Contains("CharacterIdField: -1")), Screen);
        }

        [Fact]
        public void AdminAddGoldChangesTheGoldTheClientShows()
        {
            if (Isolated.Run(this)) return;
            OpenTheAdminConsole();
            Assert.True(Click("DebugButtons"));
            Assert.True(Click("DebugButtons"));
            Assert.True(Click("SelfInfo"));
            Assert.True(RunUntil(() => Screen.Contains("Reply: ")));

            // A new character holds 100 gold, so adding 250 through admin.add_gold must show 350
            // once back on the map: 100 + 250.
            Player.Touchscreen.Type("GoldField", "250");
            Assert.True(Click("AddGold"));
            Assert.True(RunUntil(() => Server.ReceivedNamed("admin.add_gold").Length > 0));
            Assert.True(Click("BackToMap"));

            Assert.True(SceneIs(Scenes.Map3d));
            Assert.True(RunUntil(() => Screen.Contains("GoldAmount: 350")));
        }
    }
}
