/*
 * Wraps each account command (device login, attaching or detaching a platform account, email login
 * and registration, Google Play Games and Game Center login, and the self-info fetch) in a method
 * that builds the command's params, sends it through NetworkController.SendBackToReply and passes
 * the reply to the caller's callback. These wrappers leave reply codes to the caller to interpret.
 * GetUserInfo is the exception: on success it stores the reply in GlobalGameInfo.selfInfo and
 * fires EndLogin, so a caller sets EndLogin before calling it. SuccesfullLogin stores the token in
 * GlobalApiValues before requesting user info.
 */
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using UnityEngine;
using Api = Assets.NetworkApi.Scripts.Api;

namespace Assets.AR_RPG.Scripts.UserData
{
	public class Authorization : MonoBehaviour
	{
		/// <summary>
		/// колл бек после удачной регистрации
		/// </summary>
		public System.Action EndLogin;

		/// <summary>
		/// Shared dialog: GetUserInfo uses it for its retry prompt, and AuthorizationController and
		/// AuthorizationMobileCenter reach it through this field for their own questions and
		/// errors.
		/// </summary>
		public ModalQuestionWindow modalWindow;

		/// <summary>
		/// отвязать аккаунт
		/// </summary>
		/// <param name="authIdIn">айдишник отвязываемого аккаунта</param>
		public void AuthorizationDetach(long authIdIn, System.Action<Api.Commands.Game.AuthDetach.Reply> OnReply)
		{
			Api.Commands.Game.AuthDetach.Params parameters = new Api.Commands.Game.AuthDetach.Params
			{
				authId = authIdIn,
			};
			Api.Commands.Game.AuthDetach command = new Api.Commands.Game.AuthDetach(parameters);
			NetworkController.SendBackToReply<Api.Commands.Game.AuthDetach.Reply>(command,
				reply =>
				{
					// The reply is forwarded only when a callback was given, so callers may pass
					// null when they do not need the result; the same pattern repeats in every
					// wrapper below.
					if (OnReply != null) OnReply(reply);
				});
		}

		/// <summary>
		/// привязать аккаунт
		/// </summary>
		/// <param name="authTypeIn">тип аккаунта</param>
		/// <param name="dataIn"></param>
		/// <param name="OnReply"></param>
		public void AuthorizationAttach(string authTypeIn, Api.Commands.Game.AuthAttach.AuthLocalDeviceParams dataIn, System.Action<Api.Commands.Game.AuthAttach.Reply> OnReply)
		{
			// AuthLocalDeviceParams carries fields for several platforms, and callers fill only
			// the ones their type needs: authCode for "google_play_games", or the signature fields
			// for "game_center".
			Api.Commands.Game.AuthAttach.AuthAttachParams parameters = new Api.Commands.Game.AuthAttach.AuthAttachParams
			{
				type = authTypeIn,
				data = dataIn
			};
			Api.Commands.Game.AuthAttach command = new Api.Commands.Game.AuthAttach(parameters);
			NetworkController.SendBackToReply<Api.Commands.Game.AuthAttach.Reply>(command,
				reply =>
				{
					if (OnReply != null) OnReply(reply);
				});
		}

		/// <summary>
		/// Авторизация через аккаунт девайса
		/// </summary>
		/// <param name="OnReply"></param>
		public void AuthorizationLocalDevice(System.Action<Api.Commands.Game.LocalDevice.Reply> OnReply)
		{
			var deviceId = GlobalValues.GetDeviceId();
			// md5hash is the MD5 of the device id concatenated with a fixed suffix, and the raw id
			// and this hash travel together in the same request.
			var md5 = Md5Utils.Md5Sum(deviceId + "salt");
			Api.Commands.Game.LocalDevice.Params parameters = new Api.Commands.Game.LocalDevice.Params
			{
				deviceId = deviceId,
				md5hash = md5
			};
			Api.Commands.Game.LocalDevice command = new Api.Commands.Game.LocalDevice(parameters);
			NetworkController.SendBackToReply<Api.Commands.Game.LocalDevice.Reply>(command,
				reply =>
				{
					if (OnReply != null) OnReply(reply);
				});
		}

		/// <summary>
		/// Авторизация через мыло
		/// </summary>
		/// <param name="login"></param>
		/// <param name="pass"></param>
		/// <param name="OnReply"></param>
		public void Login(string login, string pass, System.Action<Api.Commands.Authorization.Login.Reply> OnReply)
		{
			// Login and password are sent exactly as given, with no trimming or validation here.
			Api.Commands.Authorization.Login.Params parameters = new Api.Commands.Authorization.Login.Params
			{
				login = login,
				password = pass,
			};
			Api.Commands.Authorization.Login command = new Api.Commands.Authorization.Login(parameters);
			NetworkController.SendBackToReply<Api.Commands.Authorization.Login.Reply>(command,
				reply =>
				{
					if (OnReply != null) OnReply(reply);
				});
		}
		/// <summary>
		/// регистрация через мыло
		/// </summary>
		/// <param name="login"></param>
		/// <param name="pass"></param>
		/// <param name="OnComplite"></param>
		public void Registry(string login, string pass, System.Action<Api.Commands.Authorization.Registration.Reply> OnComplite)
		{
			Api.Commands.Authorization.Registration.Params parameters = new Api.Commands.Authorization.Registration.Params
			{
				login = login,
				password = pass,
			};
			Api.Commands.Authorization.Registration command = new Api.Commands.Authorization.Registration(parameters);
			NetworkController.SendBackToReply<Api.Commands.Authorization.Registration.Reply>(command,
				reply =>
				{
					if (OnComplite != null) OnComplite(reply);
				});
		}

		/// <summary>
		/// логин через  гугл
		/// </summary>
		/// <param name="code"></param>
		/// <param name="OnReply"></param>
		public void LoginGPG(string code, System.Action<Api.Commands.Authorization.Gpg.Reply> OnReply)
		{
			
			// The analytics event is sent before the request, so it is recorded even if no reply
			// ever arrives.
			UnityAnalytics.SendStringEvent("send_authorization_to_server_gpg");
			Api.Commands.Authorization.Gpg.Params parameters = new Api.Commands.Authorization.Gpg.Params
			{
				authCode = code,
			};
			Api.Commands.Authorization.Gpg command = new Api.Commands.Authorization.Gpg(parameters);
			NetworkController.SendBackToReply<Api.Commands.Authorization.Gpg.Reply>(command,
				reply =>
				{
					if (OnReply != null) OnReply(reply);
				});
		}
		/// <summary>
		/// логин через  гейм центр
		/// </summary>
		/// <param name="info"></param>
		/// <param name="OnReply"></param>
		public void LoginGameCenter(Api.Commands.Authorization.GameCenter.Params info, System.Action<Api.Commands.Authorization.GameCenter.Reply> OnReply)
		{
			UnityAnalytics.SendStringEvent("send_authorization_to_server_gcenter");
			// Unlike the other wrappers, the caller's params object is passed to the command as is
			// instead of being built here.
			Api.Commands.Authorization.GameCenter command = new Api.Commands.Authorization.GameCenter(info);
			NetworkController.SendBackToReply<Api.Commands.Authorization.GameCenter.Reply>(command, reply =>
			{
				if (OnReply != null) OnReply(reply);
			});
		}

		/// <summary>
		/// Получить информацию об юзере
		/// </summary>
		public void GetUserInfo()
		{
			// GetSelf takes an empty params object.
			Api.Commands.User.GetSelf.Params parameters = new Api.Commands.User.GetSelf.Params();
			Api.Commands.User.GetSelf command = new Api.Commands.User.GetSelf(parameters);
			NetworkController.SendBackToReply<Api.Commands.User.GetSelf.Reply>(command, reply =>
			{
				// Only code 0 counts as success, and selfInfo is replaced before EndLogin runs so
				// the callback can read the new data.
				if (reply.code == 0)
				{
					GlobalGameInfo.selfInfo = reply;
					if (EndLogin != null) EndLogin();
				}
				else
				{
                    // On any other code the error dialog appears, and both its close and center
                    // buttons hide it and call GetUserInfo again, so leaving this dialog always
                    // means sending another request.
                    modalWindow.ShowReplyErrorWindow(reply);
					modalWindow.OnPressClose = () =>
					{
						modalWindow.Hide();
						GetUserInfo();
					};
					modalWindow.OnPressCenter = () =>
					{
						modalWindow.Hide();
						GetUserInfo();
					};
				}
			});


		}

		/// <summary>
		/// Успешный вход на сервер
		/// </summary>
		/// <param name="token">токен авторизации с сервера</param>
		public void SuccesfullLogin(string token)
		{
			// The token is stored first, then the self-info reply decides whether EndLogin fires.
			GlobalApiValues.token = token;
			GetUserInfo();
		}
	}

	
}
