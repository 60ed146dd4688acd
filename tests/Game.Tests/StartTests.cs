/*
 * Tests of the startup path: the agreement screen, resource preloading, the device login that
 * routes a new account to the character creator and a returning one to the map, and character
 * creation with its error case. Each test starts the game with Start, after optionally saving that
 * the agreement was accepted, and checks the scenes it reaches. One test continues in a relaunched
 * run, through Isolated.Relaunch, to check a second start.
 */
using System.Linq;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.PreloadResources;
using Assets.AR_RPG.Scripts.SavePrefs;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameHarness
    {
        /// <summary>
        /// Saves the agreement as accepted before Start, so the game goes past the agreement
        /// screen.
        /// </summary>
        void AgreementAlreadyAccepted()
        {
            SavedSettings.isAgreementAccepted = true;
            SavedSettings.Save(false);
        }

        [Fact]
        public void AcceptingTheAgreementSavesItAndLoadsTheAuthorizationScene()
        {
            if (Isolated.Run(this)) return;
            Start();
            Assert.True(RunUntil(() => Screen.Contains("<Accept")));
            // Nothing leaves the agreement screen on its own: the Authorization scene is still not
            // loaded after a second of waiting.
            Assert.False(SceneIs("Authorization", 1f));

            Assert.True(Click("Accept"));

            Assert.True(SceneIs("Authorization"));
            Assert.True(SavedSettings.isAgreementAccepted);
            // The flag is stored in PlayerPrefs as 1 under the key
            // SavedSettings.isAgreementAccepted.
            Assert.Equal(1, PlayerPrefs.GetInt("SavedSettings.isAgreementAccepted"));
        }

        [Fact]
        public void PreloadFillsTheCataloguesAndEndsWithOnEndLoadResources()
        {
            if (Isolated.Run(this)) return;
            AgreementAlreadyAccepted();
            Start();
            Assert.True(SceneIs("Authorization"));
            bool ended = false;
            // The listener is added only once the Authorization scene is up; preloading may take
            // up to 30 seconds to end.
            Object.FindObjectOfType<PreloadResourcesController>().OnEndLoadResources.AddListener(() => ended = true);

            Assert.True(RunUntil(() => ended, 30f));
            Assert.NotNull(GameResources.GetThingInfo("sword"));
            Assert.NotEmpty(GameResources.dictShopItems);
            Assert.NotNull(GameResources.clientInfo);
        }

        [Fact]
        public void DeviceLoginStoresTheTokenAndRoutesANewAccountToTheCreatorAndAReturningOneToTheMap()
        {
            if (Isolated.Run(this)) return;
            AgreementAlreadyAccepted();
            Start();
            Assert.True(SceneIs("CharacterCreator", 30f));
            Assert.False(string.IsNullOrEmpty(GlobalApiValues.token));
            // Single checks that the device logged in exactly once.
            Assert.Single(Server.ReceivedNamed("auth.local_device"));

            Assert.True(Click("NewCharacter"));
            Player.Touchscreen.Type("Nickname", "Neo");
            Assert.True(Click("Create"));
            Assert.True(SceneIs(Scenes.Map3d, 30f));

            // Continues in a relaunched run that calls the method below.
            Isolated.Relaunch(this, nameof(ReturningPlayerGoesToTheMap));
        }

        /// <summary>
        /// Has no Fact attribute, so it runs only when the test above relaunches into it.
        /// </summary>
        public void ReturningPlayerGoesToTheMap()
        {
            Start();
            Assert.True(SceneIs(Scenes.Map3d, 30f));
        }

        [Fact]
        public void CreatedCharacterShowsInTheSlotsAndARefusedCreateShowsTheServersMessage()
        {
            if (Isolated.Run(this)) return;
            AgreementAlreadyAccepted();
            Start();
            Assert.True(SceneIs("CharacterCreator", 30f));
            Assert.True(Click("NewCharacter"));

            // Create is tapped with the nickname still empty; the window shows the error text, and
            // tapping Ok closes it.
            Assert.True(Click("Create"));
            Assert.True(RunUntil(() => Screen.Contains("Enter the character's name")));

            Assert.True(Click("ErrorWindowOk"));
            Player.Touchscreen.Type("Nickname", "Trinity");
            Assert.True(Click("Create"));
            Assert.True(SceneIs(Scenes.Map3d, 30f));

            // Reloading the creator shows the new character in the first slot.
            Assets.AR_RPG.Scripts.Utils.LoadScene.Load("CharacterCreator");
            Assert.True(SceneIs("CharacterCreator"));
            Assert.True(RunUntil(() => Screen.Contains("Slot1 Trinity")));
        }
    }
}
