/*
 * Runs the platform sign-in SDK step and reports the result through three callbacks the caller
 * assigns beforehand: an auth code string on Android, a signed Game Center params object on
 * iPhone, or a failure with no arguments. StartAuthorization picks Game Center on iPhone, or
 * Google Play Games when the Play Games app is installed and recent enough, and otherwise shows an
 * install dialog; a local user who is already authenticated goes straight to GetUserInfo.
 * ProcessAuthentication receives the SDK result, logs it to analytics and routes it to GetUserInfo
 * or the failure callback. GetUserInfo records the platform id and name in UserInfo before calling
 * the success callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Api = Assets.NetworkApi.Scripts.Api;

namespace Assets.AR_RPG.Scripts.UserData
{
	public class AuthorizationMobileCenter : MonoBehaviour
	{
		public Action<string> OnAuthorizationAndroidCenterOk;
		public Action<Api.Commands.Authorization.GameCenter.Params> OnAuthorizationIosCenterOk;
		public Action OntAuthorizationFail;

		public Authorization authorization;

		private int numberConnection = 0;

		/// <summary>
		/// Переавторизация на ген центр
		/// </summary>
		public void StartReauthorization()
		{
			// When already signed in, this signs out of Play Games and starts authorization again
			// after a half-second coroutine delay.
			if (Social.localUser.authenticated)
			{
				GooglePlayGames.PlayGamesPlatform.Activate().SignOut();
				StartCoroutine(Delay());
			}
			else
			{
				StartAuthorization();
			}
		}

		/// <summary>
		/// Начало авторизации на СДК
		/// </summary>
		public void StartAuthorization()
		{
			Debug.Log("StartAuthenticated");
			if (!Social.localUser.authenticated)
			{
				// iPhone is checked first, so the Android package checks run only on other
				// platforms.
				if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
					Social.localUser.Authenticate(ProcessAuthentication);
				}
				else if (IsPlayServicesAvailable() && IsActualGPVersion())
				{
					UnityAnalytics.SendStringEvent("start_native_authorization_gpg");

					// The config requests a server auth code and an id token, and it is installed
					// with InitializeInstance before Activate routes Social.localUser to Play
					// Games.
					var config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
								.RequestServerAuthCode(false)
								.RequestIdToken()
								.Build();

					GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
					GooglePlayGames.PlayGamesPlatform.Activate();
					Social.localUser.Authenticate(ProcessAuthentication);
				}
				else
				{
					ShowModalError();
				}
			}
			else
			{
				GetUserInfo();
			}
		}
		/// <summary>
		/// колл бек для провала авторизации
		/// </summary>
		private void OnCallFailAutorizationEvent()
		{
			if (OntAuthorizationFail != null) OntAuthorizationFail();
		}

		/// <summary>
		/// Колл бек об завершении регистрации
		/// </summary>
		/// <param name="success"></param>
		private void ProcessAuthentication(bool success)
		{
			// Any platform other than Android is labelled "gcenter" in the analytics event.
			var type = Application.platform == RuntimePlatform.Android ? "gpg" : "gcenter";
			UnityAnalytics.SendDictionaryEvent("authorization_process", new Dictionary<string, object>{{"success", success},{"type", type}});
			if (success)
			{
				GetUserInfo();
			}
			else
			{
				OnCallFailAutorizationEvent();
			}
		}

		private void StartAuthenticatedWithDelay()
		{
			StartCoroutine(Delay());
		}

		private IEnumerator Delay()
		{
			yield return new WaitForSeconds(0.5f);
			StartAuthorization();
		}

		public bool IsPlayServicesAvailable()
		{
			// Asks the Android package manager through JNI for the Play Games app's launch intent;
			// either a null intent or a thrown exception counts as not installed.
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

			AndroidJavaObject intent = null;

			try
			{
				intent = packageManager.Call<AndroidJavaObject>( "getLaunchIntentForPackage", "com.google.android.play.games");
			}
			catch (Exception)
			{
			}

			Debug.Log("Is Play Games installed: " + (intent != null));

			return intent != null; 
		}

		public bool IsActualGPVersion()
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

			AndroidJavaObject playPackageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", "com.google.android.play.games", 0);

			// Reads versionCode from the installed Play Games package info and requires it to be
			// at least 52250000.
			return playPackageInfo.Get<int>("versionCode") >= 52250000;
		}

		/// <summary>
		/// вернуть информацию об юзере после удачной регистрации 
		/// </summary>
		public void GetUserInfo()
		{
			// On iPhone the signature is generated asynchronously, and its success callback builds
			// the params from the returned fields plus the local user id and app identifier, while
			// its error callback reports failure.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				UserInfo.gameCenterId = Social.localUser.id;
				UserInfo.gameCenterName = Social.localUser.userName;
				UnityEngine.SocialPlatforms.GameCenter.GameCenterSignature.Generate((publicKeyUrl, signature, salt, timestamp) =>
				{
					if (OnAuthorizationIosCenterOk != null) OnAuthorizationIosCenterOk(new Api.Commands.Authorization.GameCenter.Params
					{
						playerId = Social.localUser.id, bundleId = Application.identifier, publicKeyUrl = publicKeyUrl,
						signature = signature, salt = salt, timestamp = timestamp
					});
				}, error => OnCallFailAutorizationEvent());
			}
			else if (!string.IsNullOrEmpty(GooglePlayGames.PlayGamesPlatform.Instance.GetServerAuthCode()))
			{
				UserInfo.gameCenterId = GooglePlayGames.PlayGamesPlatform.Instance.localUser.id;
				UserInfo.gameCenterName = GooglePlayGames.PlayGamesPlatform.Instance.localUser.userName;
				if (OnAuthorizationAndroidCenterOk != null) OnAuthorizationAndroidCenterOk(GooglePlayGames.PlayGamesPlatform.Instance.GetServerAuthCode());
			}
			else
			{
				// A missing auth code is reported as a failure even when the SDK itself reported
				// success.
				Debug.Log("authCode NULL");
				OnCallFailAutorizationEvent();
			}
		}

		private void ShowModalError()
		{
			UnityAnalytics.SendStringEvent("error_need_install_goolge_play");
			ModalQuestionWindow modal = authorization.modalWindow;
			modal.Show(Localization.Localization.GetCommon("need_install_google_play"), false);
			modal.OnPressClose = () =>
			{
				modal.Hide();
				OnCallFailAutorizationEvent();
			};
			modal.textCenterButton.text = Localization.Localization.GetCommon("install");
			// Install schedules a new attempt after half a second and then opens the store page,
			// while Close is treated as a failed authorization.
			modal.OnPressCenter = () =>
			{
				modal.Hide();
				StartAuthenticatedWithDelay();
				Application.OpenURL("http://play.google.com/store/apps/details?id=com.google.android.play.games");

			};
		}
	}
}
