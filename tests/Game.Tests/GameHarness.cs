using System;
using System.IO;
using Assets.AR_RPG.Scripts.Network;
using Assets.NetworkApi.Scripts.Api;
using Assets.NetworkApi.Scripts.WebSocket;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A fresh player for each test: the engine's loop reset, its own data folder, and the game
    /// server stand-in (one for the whole run) answering at GAME_SERVER_URL.
    /// </summary>
    public class GameHarness : IDisposable
    {
        static readonly Lazy<StandInServer> sharedServer = new Lazy<StandInServer>(() => StandInServer.Start());

        public StandInServer Server { get { return sharedServer.Value; } }

        public GameHarness()
        {
            Debug.echo = false;
            PlayerLoop.Reset();
            Application.SetPersistentDataPath(Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName()));
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
            GlobalApiValues.token = null;
            Server.ClearReceived();
        }

        /// <summary>The network part of the GlobalGameController prefab, as the Player builds it.</summary>
        public NetworkController BuildNetwork()
        {
            GameObject requestPrefab;
            using (PlayerLoop.AssetScope())
            {
                requestPrefab = new GameObject("ApiRequest");
                requestPrefab.AddComponent<ApiRequestWWW>();
            }
            var root = new GameObject("NetworkController");
            root.SetActive(false);
            var pool = new GameObject("ApiRequestsPool");
            pool.transform.SetParent(root.transform);
            var requests = pool.AddComponent<ApiRequestsPool>();
            requests.apiRequestPref = requestPrefab.transform;
            var controller = root.AddComponent<NetworkController>();
            controller.apiRequestsPool = requests;
            controller.disconnectWindow = new GameObject("DisconnectWindow");
            controller.disconnectWindow.transform.SetParent(root.transform);
            controller.disconnectWindow.SetActive(false);
            root.SetActive(true);
            controller.Init();
            return controller;
        }

        public bool RunUntil(Func<bool> condition, float seconds = 10f)
        {
            return PlayerLoop.RunUntil(condition, seconds, 1f / 60f);
        }

        public void Dispose()
        {
            if (WebSocketClient.IsConnected())
            {
                WebSocketClient.ForceDisconnect();
                PlayerLoop.RunUntil(() => !WebSocketClient.IsConnected(), 5f);
            }
            PlayerLoop.Reset();
        }
    }
}
