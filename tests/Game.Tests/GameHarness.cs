using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.NetworkApi.Scripts.WebSocket;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A fresh start of the player for each test (run through Isolated): its own data folder, the
    /// Player's scenes and prefabs registered, and its own game server stand-in answering at
    /// GAME_SERVER_URL.
    /// </summary>
    public class GameHarness : IDisposable
    {
        public StandInServer Server { get; private set; }

        public GameHarness()
        {
            if (!Isolated.InChild) return;
            UnityEngine.Debug.echo = Environment.GetEnvironmentVariable("GAME_LOG") == "1";
            if (Environment.GetEnvironmentVariable("GAME_TEST_RELAUNCH") == null)
            {
                Server = StandInServer.Start();
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
                Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName()));
            }
            Application.SetPersistentDataPath(Environment.GetEnvironmentVariable("GAME_DATA_PATH"));
            PlayerLoop.Reset();
            Player.Boot.Register();
        }

        /// <summary>A new device past the agreement, as a new user goes: the creator, a character of
        /// that name (and fraction, else the first offered), the map.</summary>
        public void NewPlayerOnTheMap(string name = "Neo", string fraction = null)
        {
            Assets.AR_RPG.Scripts.SavePrefs.SavedSettings.isAgreementAccepted = true;
            Assets.AR_RPG.Scripts.SavePrefs.SavedSettings.Save(false);
            Start();
            Assert.True(SceneIs("CharacterCreator", 30f), Screen);
            Assert.True(Click("NewCharacter"));
            if (fraction != null) Assert.True(Click(fraction));
            Player.Touchscreen.Type("Nickname", name);
            Assert.True(Click("Create"));
            Assert.True(SceneIs(Assets.AR_RPG.Scripts.Scenes.Map3d, 30f));
        }

        /// <summary>Starts the game at its first scene, as the player does.</summary>
        public void Start()
        {
            SceneManager.LoadScene(0);
        }

        /// <summary>The network part of the game, as the GlobalGameController prefab holds it.</summary>
        public Assets.AR_RPG.Scripts.Network.NetworkController BuildNetwork()
        {
            return GlobalGameController.instance.networkController;
        }

        public bool RunUntil(Func<bool> condition, float seconds = 10f)
        {
            return PlayerLoop.RunUntil(condition, seconds, 1f / 60f);
        }

        public string Screen { get { return Player.ScreenPrinter.Describe(); } }

        public bool Click(string name)
        {
            return RunUntil(() => Player.Touchscreen.Click(name), 10f);
        }

        public bool SceneIs(string name, float seconds = 20f)
        {
            return RunUntil(() => SceneManager.GetActiveScene().name == name, seconds);
        }

        static void Disconnect()
        {
            if (WebSocketClient.IsConnected())
            {
                WebSocketClient.ForceDisconnect();
                PlayerLoop.RunUntil(() => !WebSocketClient.IsConnected(), 5f);
            }
        }

        public void Dispose()
        {
            if (!Isolated.InChild) return;
            Disconnect();
            PlayerLoop.Reset();
            if (Server != null) Server.Dispose();
        }
    }
}
