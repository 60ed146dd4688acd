/*
 * Drives the startup login flow. Awake pauses battle handling, turns off websocket reconnect and
 * stops GPS sending, and StartInit then either reuses a stored token or logs in with the device id
 * first. After device login, the saved isAutorizationTo value picks the next step: 0 tries to
 * attach a Google Play Games or Game Center account to the device account, 2 logs in directly with
 * that platform account, and any other value keeps the device token. The branches end in
 * SuccessfulLoginToServer, which turns reconnect back on and fetches user info, after which
 * EndLogin restarts GPS and push services and picks the next scene.
 */
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.StartScene;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.SceneLoaderScripts;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using UnityEngine;
using Api = Assets.NetworkApi.Scripts.Api;

namespace Assets.AR_RPG.Scripts.UserData
{
	public class AuthorizationController : MonoBehaviour
	{
		public Authorization authorization;
		public SelectSceneLoader characterCreatorSceneName;
		public SelectSceneLoader mapSceneName;
		public AuthorizationMobileCenter autorizationMoblieCenter;
		public IntermediateLoading sceneLoader;
		public GameObject unityAuthorization;
		public WindowIosDontEnterGC windowIosDontEnterGC;
		
		private Api.Events.Event.EventAccountInfo eventAccountInfo;
		/// <summary>
		/// Device login token kept aside, because a platform login overwrites GlobalApiValues.token
		/// and the failure paths restore it from here.
		/// </summary>
		private string deviceIdServerToken;

		private void Awake()
		{
			AccessController<BattleController>.instance.StartFrize();
			// Reconnect stays off until SuccessfulLoginToServer turns it back on.
			Assets.NetworkApi.Scripts.WebSocket.WebSocketClient.isReconect = false;
			AccessController<PositionGPSController>.instance.StoptSendPosition();
		}

		public void StartInit()
		{
			GlobalValues.Init();
			GlobalGameController.InitController();
			
			// A null or empty stored token means there is no session yet, so the device-id login
			// runs first; otherwise the saved token goes straight to the user-info request.
			if (string.IsNullOrEmpty(GlobalApiValues.token))
			{
				StartAuthorizationToDeviceId();
			}
			else
			{
				SuccessfulLoginToServer();
			}
		}

		public void StartAuthorizationToDeviceId()
		{
			authorization.AuthorizationLocalDevice(
				reply =>
					{
						// The device token is copied here as well as into GlobalApiValues, so it
						// survives a later platform token replacing the global one.
						deviceIdServerToken = reply.token;

						GlobalApiValues.localDeviceAccauntId = reply.accountId;
						GlobalApiValues.token = reply.token;
						StartAuhorization();
					}
				);
		}

		private void StartAuhorization()
		{
			// Value 0 wires the attach handlers and value 2 the direct-login handlers, both on the
			// same SDK start; any other value, such as the 1 that failures save, skips the
			// platform SDK and keeps the device token.
			if (SavePrefs.SavedSettings.isAutorizationTo == 0)
			{
				autorizationMoblieCenter.OnAuthorizationAndroidCenterOk = OnAttachAndroidCenter;
				autorizationMoblieCenter.OnAuthorizationIosCenterOk = OnAttachIosCenter;
				autorizationMoblieCenter.OntAuthorizationFail = OnAutrizationFail;
				autorizationMoblieCenter.StartAuthorization();
			}
			else if (SavePrefs.SavedSettings.isAutorizationTo == 2)
			{
				autorizationMoblieCenter.OnAuthorizationAndroidCenterOk = OnAuthorizationReconnectAndroidCenter;
				autorizationMoblieCenter.OnAuthorizationIosCenterOk = OnAutrorizationReconnectIos;
				autorizationMoblieCenter.OntAuthorizationFail = OnAutrizationFail;
				autorizationMoblieCenter.StartAuthorization();
			}
			else
			{
				SuccessfulLoginToServer();
			}
		}

		private void OnAutrizationFail()
		{
			// On iPhone the first failure shows a one-time notice and sets the refused flag, and
			// closing the notice re-enters this method, which now passes this branch because the
			// flag is true.
			if (Application.platform == RuntimePlatform.IPhonePlayer && !SavePrefs.SavedSettings.isPlayerRefusedAuthorizationGameCenter)
			{
				SavePrefs.SavedSettings.isPlayerRefusedAuthorizationGameCenter = true;
				windowIosDontEnterGC.OnClose = () => { windowIosDontEnterGC.isShow = false; OnAutrizationFail(); };
				windowIosDontEnterGC.isShow = true;
				return;
			}
			// Fallback: the device token replaces any token a platform login may have set.
			GlobalApiValues.token = deviceIdServerToken;
			// A value of 0 is lowered to 1 and saved, so later launches skip the attach attempt; a
			// value of 2 stays unchanged, so the next launch tries platform login again.
			if (SavePrefs.SavedSettings.isAutorizationTo == 0 || SavePrefs.SavedSettings.isAutorizationTo == 1)
			{
				SavePrefs.SavedSettings.isAutorizationTo = 1;
				SavePrefs.SaveInPlayerPref<SavePrefs.SavedSettings>.Save();
				SuccessfulLoginToServer();
			}
			else
			{
				SuccessfulLoginToServer();
			}
		}

		private void OnAttachIosCenter(Api.Commands.Authorization.GameCenter.Params param)
		{
			// Copies the signed Game Center fields one by one into the params type the attach
			// command expects.
			var authParams = new Api.Commands.Game.AuthAttach.AuthLocalDeviceParams();
			authParams.bundleId = param.bundleId;
			authParams.playerId = param.playerId;
			authParams.publicKeyUrl = param.publicKeyUrl;
			authParams.salt = param.salt;
			authParams.signature = param.signature;
			authParams.timestamp = param.timestamp;

			authorization.AuthorizationAttach("game_center", authParams,
				reply =>
				{
					if (reply.code == 0)
					{
						SuccessfulLoginToServer();
					}
					else if (reply.code == 44)
					{
						ModalQuestionWindow modal = authorization.modalWindow;
						modal.Show(Localization.Localization.GetCommon("message_center1"),true);
						modal.textLeftButton.text = Localization.Localization.GetCommon("no");
						modal.OnPressLeft = () =>
						{
							modal.Hide();
							OnAutrizationFail();
						};
						modal.textRightButton.text = Localization.Localization.GetCommon("yes");
						modal.OnPressRight = () =>
						{
							modal.Hide();
							autorizationMoblieCenter.OnAuthorizationIosCenterOk = OnAutrorizationReconnectIos;
							autorizationMoblieCenter.OntAuthorizationFail = OnAutrizationFail;
							autorizationMoblieCenter.StartAuthorization();
						};
					}
					else
					{
						OnAutrizationFail();
					}
				});
		}

		private void OnAttachAndroidCenter(string tokin)
		{
			Api.Commands.Game.AuthAttach.AuthLocalDeviceParams authParams = new Api.Commands.Game.AuthAttach.AuthLocalDeviceParams();
			authParams.authCode = tokin;

			// Same reply handling as the iOS attach, with the Google Play auth code as the only
			// attach field.
			authorization.AuthorizationAttach("google_play_games", authParams,
				reply =>
				{
					if (reply.code == 0)
					{
						SuccessfulLoginToServer();
					}
					else if (reply.code == 44)
					{
						ModalQuestionWindow modal = authorization.modalWindow;
						modal.Show(Localization.Localization.GetCommon("message_center1"), true);
						modal.textLeftButton.text = Localization.Localization.GetCommon("no");
						modal.OnPressLeft = () =>
						{
							modal.Hide();
							OnAutrizationFail();
						};
						modal.textRightButton.text = Localization.Localization.GetCommon("yes");
						modal.OnPressRight = () =>
						{
							modal.Hide();
							autorizationMoblieCenter.OnAuthorizationAndroidCenterOk =
								OnAuthorizationReconnectAndroidCenter;
							autorizationMoblieCenter.OntAuthorizationFail = OnAutrizationFail;
							autorizationMoblieCenter.StartAuthorization();
						};
					}
					else
					{
						OnAutrizationFail();
					}
				});
		}

		private void OnAuthorizationReconnectAndroidCenter(string authCode)
		{
			authorization.LoginGPG(authCode,
				reply =>
				{
					// Success saves 2 so later launches log in with the platform account directly,
					// and switches to the platform token; any other code saves 1 and falls back to
					// the device token.
					if (reply.code == 0)
					{
						SavePrefs.SavedSettings.isAutorizationTo = 2;
						SavePrefs.SaveInPlayerPref<SavePrefs.SavedSettings>.Save();
						GlobalApiValues.token = reply.token;
						SuccessfulLoginToServer();
					}
					else
					{
						SavePrefs.SavedSettings.isAutorizationTo = 1;
						SavePrefs.SaveInPlayerPref<SavePrefs.SavedSettings>.Save();
						GlobalApiValues.token = deviceIdServerToken;
						SuccessfulLoginToServer();
					}
				});
		}

		private void OnAutrorizationReconnectIos(Api.Commands.Authorization.GameCenter.Params par)
		{
			// Mirrors the Android direct-login handler for Game Center, with the same saved values
			// and token fallback.
			authorization.LoginGameCenter(par, reply =>
			{
				if (reply.code == 0)
				{
					SavePrefs.SavedSettings.isAutorizationTo = 2;
					SavePrefs.SaveInPlayerPref<SavePrefs.SavedSettings>.Save();
					GlobalApiValues.token = reply.token;
					SuccessfulLoginToServer();
				}
				else
				{
					SavePrefs.SavedSettings.isAutorizationTo = 1;
					SavePrefs.SaveInPlayerPref<SavePrefs.SavedSettings>.Save();
					GlobalApiValues.token = deviceIdServerToken;
					SuccessfulLoginToServer();
				}
			});
		}

		public void SuccessfulLoginToServer()
		{
			// EndLogin is assigned again on each call so that GetUserInfo's success calls back
			// into this controller.
			Assets.NetworkApi.Scripts.WebSocket.WebSocketClient.isReconect = true;
			authorization.EndLogin = EndLogin;
			authorization.GetUserInfo();
		}

		private void EndLogin()
		{
			AccessController<PositionGPSController>.instance.StartSendPosition();
			AccessController<PushNotification.PushNotificationController>.instance.StartFirebase();
			// An activeCharacterId of -1 sends the player to character creation; any other value
			// goes to the map.
			if (GlobalGameInfo.selfInfo.activeCharacterId == -1)
			{
				sceneLoader.selectScene = characterCreatorSceneName;
			}
			else
			{
				sceneLoader.selectScene = mapSceneName;
			}
			
			// With a labyrinth in the current character info, the scene is chosen but neither
			// EndFrize nor the scene load runs here.
			if (GlobalGameInfo.currentPlayerCharacterInfo != null && GlobalGameInfo.currentPlayerCharacterInfo.labyrinth != null)
			{
				return;
			}

			// EndFrize runs first, and the scene loads only when it returns false.
			if (!AccessController<BattleController>.instance.EndFrize())
			{
				sceneLoader.LoadScene();
			}
		}
	}
}
