/*
 * Shows whether the current account is linked to the platform game service and handles linking,
 * unlinking and switching accounts. UpdateInfo redraws one of four images and a localized label;
 * it runs on Awake, on each localization change and on each account update. The switch button
 * either starts a link, offers to unlink, or offers to return to the device account. Links are
 * attached through Authorization, and a reply code of 44 offers a switch to the other account,
 * which logs out, disconnects the socket, logs in again and reloads the start scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.SavePrefs;
using Assets.AR_RPG.Scripts.UserData;
using static Assets.NetworkApi.Scripts.Api.Commands.Game.AuthAttach;
using Assets.NetworkApi.Scripts.Api.Commands.User;
using Assets.NetworkApi.Scripts.WebSocket;

public class MobileCenter : MonoBehaviour {

  public Text textLabel;

  public AuthorizationMobileCenter autorizationMoblieCenter;
  public Authorization authorization;

  public Assets.AR_RPG.Scripts.Map3d.Windows.ModalQuestionWindow modalWindow;

  public Assets.AR_RPG.Scripts.Utils.SceneLoaderScripts.SelectSceneLoader startScene;

  public Assets.AR_RPG.Scripts.Map3d.WaitIndicator waitIndicator;
  public GameObject imageIosCenterOn;
  public GameObject imageIosCenterOff;
  public GameObject imageAndroidCenterOn;
  public GameObject imageAndroidCenterOff;

  void Awake () {
    UpdateInfo();

    I2.Loc.LocalizationManager.OnLocalizeEvent += OnSwitchLocalization;
    Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts.UpdateObjectsFromApi.OnAccountUpdate += this.OnAccountUpdate;
  }

  void OnAccountUpdate(ServerTypes.AccountInfoEvent accountInfoEvent) {
    UpdateInfo();
  }

  /// <summary>
  /// Both events are static, so this object must unsubscribe or it would keep receiving calls after
  /// being destroyed.
  /// </summary>
  void OnDestroy () {
    I2.Loc.LocalizationManager.OnLocalizeEvent -= OnSwitchLocalization;
    Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts.UpdateObjectsFromApi.OnAccountUpdate -= this.OnAccountUpdate;
  }

  void OnSwitchLocalization() {
    UpdateInfo();
  }

  private void DisableAllImages () {
    imageIosCenterOn.SetActive(false);
    imageIosCenterOff.SetActive(false);
    imageAndroidCenterOn.SetActive(false);
    imageAndroidCenterOff.SetActive(false);
  }

  /// <summary>
  /// True when any auth entry is of either game service type, whatever the current platform. An
  /// empty or missing list counts as not linked.
  /// </summary>
  private bool GetIsCenterEnter () {
    if (GlobalGameInfo.accountInfo.authList != null && GlobalGameInfo.accountInfo.authList.Length > 0) {
      return GlobalGameInfo.accountInfo.authList.Any(x => x.authType == "game_center") ||
        GlobalGameInfo.accountInfo.authList.Any(x => x.authType == "google_play_games");
    }
    return false;
  }

  /// <summary>
  /// All four images are hidden first so exactly one is shown. Android picks the Google Play pair;
  /// every other platform picks the Game Center pair.
  /// </summary>
  private void UpdateInfo () {
    DisableAllImages();

    bool isCenterEnter = GetIsCenterEnter();

    if (isCenterEnter) {
      if (Application.platform == RuntimePlatform.Android) {
        imageAndroidCenterOn.SetActive(true);
        textLabel.text = Localization.GetCommon("is_connect_google_play");
      } else {
        imageIosCenterOn.SetActive(true);
        textLabel.text = Localization.GetCommon("is_connect_game_center");
      }
    } else {
      if (Application.platform == RuntimePlatform.Android) {
        imageAndroidCenterOff.SetActive(true);
        textLabel.text = Localization.GetCommon("is_diconnect_google_play");
        
      } else {
        imageIosCenterOff.SetActive(true);
        textLabel.text = Localization.GetCommon("is_diconnect_game_center");
      }
    }
  }

  public void OnPressSwitchAutorization () {
    // In the editor the press skips every check and switches straight to the device account.
    if (Application.isEditor) {
      ChangeAccauntToMobile();
      return;
    }
      
    bool isCenterEnter = GetIsCenterEnter();
    // Not linked: the callbacks are set before StartReauthorization so its results come back to
    // the attach handlers below.
    if (!isCenterEnter) {
      autorizationMoblieCenter.OnAuthorizationAndroidCenterOk = OnAuthorizationAndroidCenterOk;
      autorizationMoblieCenter.OnAuthorizationIosCenterOk = OnAuthorizationIosCenterOk;
      autorizationMoblieCenter.OntAuthorizationFail = OntAuthorizationFail;
      autorizationMoblieCenter.StartReauthorization();
      return;
    }

    // Linked, and the current account is the device's own account: the dialog offers to detach the
    // game service link.
    if (GlobalApiValues.localDeviceAccauntId == GlobalGameInfo.accountInfo.accountId) {
      if (Application.platform == RuntimePlatform.Android) {
        modalWindow.Show(Localization.GetCommon("message_center8"), true);
      } else {
        modalWindow.Show(Localization.GetCommon("message_center7"), true);
      }

      modalWindow.textLeftButton.text = Localization.GetCommon("no");
      modalWindow.OnPressLeft = () => {
        modalWindow.Hide();
      };

      modalWindow.textRightButton.text = Localization.GetCommon("yes");
      modalWindow.OnPressRight = () => {
        DeatachMobileCenter();
        modalWindow.Hide();
      };

      return;
    }

    // Linked but signed in to another account: the dialog offers to switch back to the device
    // account.
    modalWindow.Show(Localization.GetCommon("message_center4"), true);

    modalWindow.textLeftButton.text = Localization.GetCommon("no");
    modalWindow.OnPressLeft = () => {
      modalWindow.Hide();
    };

    modalWindow.textRightButton.text = Localization.GetCommon("yes");
    modalWindow.OnPressRight = () => {
      ChangeAccauntToMobile();
      modalWindow.Hide();
    };
  }

  void DeatachMobileCenter() {
    string type = Application.platform == RuntimePlatform.Android ? "google_play_games" : "game_center";
    OnDetach(type, (global::Assets.NetworkApi.Scripts.Api.Commands.Game.AuthDetach.Reply reply) => {
      UpdateInfo();
    });
  }

  /// <summary>
  /// Detaches every auth entry of the given type, each with its own request. When none matches, no
  /// request is sent and OnReply is never called. The wait indicator is shown for at most 3 seconds
  /// and hidden when a reply arrives.
  /// </summary>
  public void OnDetach (string type, Action<global::Assets.NetworkApi.Scripts.Api.Commands.Game.AuthDetach.Reply> OnReply) {
    if (GlobalGameInfo.accountInfo != null && GlobalGameInfo.accountInfo.authList != null) {
      foreach (var item in GlobalGameInfo.accountInfo.authList) {
        if (item.authType == type) {
          this.waitIndicator.ShowMaxTime(3f);
          authorization.AuthorizationDetach(item.authId, (global::Assets.NetworkApi.Scripts.Api.Commands.Game.AuthDetach.Reply reply) => {
            waitIndicator.Hide();
            if (OnReply != null) {
              OnReply(reply);
            }
            Debug.Log("OnDeatach: type - " + type); 
            Debug.Log("OnDeatach: errorcode -" + reply.code); 
            Debug.Log("OnDeatach: message -" + reply.message); 
          });
        }
      }
    }
  }

  /// <summary>
  /// The rest runs only in the logout reply callback, so logout is answered before the socket is
  /// closed. isAutorizationTo is set to 1, the same value the reconnect handlers save when their
  /// login fails. The start scene is then reloaded with cleared game info.
  /// </summary>
  void ChangeAccauntToMobile() {
    LogoutCharacter(() => {
      WebSocketClient.isReconect = false;
      WebSocketClient.ForceDisconnectWithoutReconnection();
      GlobalApiValues.token = string.Empty;
      SavedSettings.isAutorizationTo = 1;
      SavedSettings.Save();
      GlobalGameInfo.ClearAll();
      startScene.OnLoadSceneClear();
    });
  }

  void OntAuthorizationFail () {
    UpdateInfo();
  }

  /// <summary>
  /// OnEnd runs on any logout reply without checking its content. The wait indicator is not hidden
  /// here, and every caller in this class ends by reloading the start scene.
  /// </summary>
  public void LogoutCharacter(Action OnEnd = null) {
    waitIndicator.Show();
    var logout = new Logout(new Logout.Params());
    NetworkController.SendBackToReply<Logout.Reply>(logout, (Logout.Reply reply) => {
      Debug.Log("Logout.Reply");
      if (OnEnd != null) {
        OnEnd();
      }
    });
  }

  /// <summary>
  /// Sends the Game Center signature fields to attach the link. Only a reply code of 44 gets a
  /// reaction here: a dialog whose yes button restarts authorization with
  /// OnAutrorizationReconnectIos as the success callback, and whose no button hides the dialog and
  /// redraws.
  /// </summary>
  void OnAuthorizationIosCenterOk (global::Assets.NetworkApi.Scripts.Api.Commands.Authorization.GameCenter.Params param) {
    authorization.AuthorizationAttach("game_center", new AuthLocalDeviceParams { bundleId = param.bundleId, playerId =  param.playerId, publicKeyUrl = param.publicKeyUrl, salt = param.salt,
      signature = param.signature,
      timestamp = param.timestamp
    }, (global::Assets.NetworkApi.Scripts.Api.Commands.Game.AuthAttach.Reply reply) => {
      if (reply.code == 44) {
        var modal = authorization.modalWindow;
        // The message is chosen by the running platform, not by the service being attached; the
        // Android handler below uses the same check.
        if (Application.platform == RuntimePlatform.Android) {
          modal.Show(Localization.GetCommon("message_center6"), true);
        } else {  
          modal.Show(Localization.GetCommon("message_center5"), true);
        }
        
        modal.textLeftButton.text = Localization.GetCommon("no");
        modal.OnPressLeft = () => {
          modal.Hide();
          UpdateInfo();
        };

        modal.textRightButton.text = Localization.GetCommon("yes");
        modal.OnPressRight = () => {
          modal.Hide();
          autorizationMoblieCenter.OnAuthorizationIosCenterOk = OnAutrorizationReconnectIos;
          autorizationMoblieCenter.OntAuthorizationFail = OntAuthorizationFail;
          autorizationMoblieCenter.StartAuthorization();
        };
      }
    });
  }

  /// <summary>
  /// Same flow as the Game Center attach, but with the Google Play auth code; a yes on code 44
  /// continues in OnAuthorizationReconnectAndroidCenter.
  /// </summary>
  void OnAuthorizationAndroidCenterOk (string token) {
    authorization.AuthorizationAttach("google_play_games", new AuthLocalDeviceParams { authCode = token }, 
    (global::Assets.NetworkApi.Scripts.Api.Commands.Game.AuthAttach.Reply reply) => {
      if (reply.code == 44) {
        var modal = authorization.modalWindow;
        if (Application.platform == RuntimePlatform.Android) {
          modal.Show(Localization.GetCommon("message_center6"), true);
        } else {  
          modal.Show(Localization.GetCommon("message_center5"), true);
        }
        
        modal.textLeftButton.text = Localization.GetCommon("no");
        modal.OnPressLeft = () => {
          modal.Hide();
          UpdateInfo();
        };

        modal.textRightButton.text = Localization.GetCommon("yes");
        modal.OnPressRight = () => {
          modal.Hide();
          autorizationMoblieCenter.OnAuthorizationAndroidCenterOk = OnAuthorizationReconnectAndroidCenter;
          autorizationMoblieCenter.OntAuthorizationFail = OntAuthorizationFail;
          autorizationMoblieCenter.StartAuthorization();
        };
      }
    });
  }

  /// <summary>
  /// After logout and disconnect, logs in with the new auth code. Code 0 saves isAutorizationTo 2
  /// and the returned token; any other code saves 1. Both paths clear game info and reload the
  /// start scene.
  /// </summary>
  void OnAuthorizationReconnectAndroidCenter (string s) {
    LogoutCharacter(() => {
      WebSocketClient.ForceDisconnectWithoutReconnection();
      GlobalApiValues.token = string.Empty;
      authorization.LoginGPG(s, (global::Assets.NetworkApi.Scripts.Api.Commands.Authorization.Gpg.Reply reply) => {
        if (reply.code==0) {
            SavedSettings.isAutorizationTo = 2;
            SavedSettings.Save();
           
            GlobalApiValues.token = reply.token;
            GlobalGameInfo.ClearAll();
            startScene.OnLoadSceneClear();
        } else {
            SavedSettings.isAutorizationTo = 1;
            SavedSettings.Save();
            GlobalGameInfo.ClearAll();
            startScene.OnLoadSceneClear();
        }
      });
    });
  }

  /// <summary>
  /// Same sequence as the Android reconnect, logging in with the Game Center parameters instead of
  /// an auth code.
  /// </summary>
  void OnAutrorizationReconnectIos (global::Assets.NetworkApi.Scripts.Api.Commands.Authorization.GameCenter.Params par) {
    
    LogoutCharacter(() => {
      WebSocketClient.ForceDisconnectWithoutReconnection();
      GlobalApiValues.token = string.Empty;
      authorization.LoginGameCenter(par, (global::Assets.NetworkApi.Scripts.Api.Commands.Authorization.GameCenter.Reply reply) => {
        if (reply.code==0) {
            SavedSettings.isAutorizationTo = 2;
            SavedSettings.Save();
           
            GlobalApiValues.token = reply.token;
            GlobalGameInfo.ClearAll();
            startScene.OnLoadSceneClear();
        } else {
            SavedSettings.isAutorizationTo = 1;
            SavedSettings.Save();
            GlobalGameInfo.ClearAll();
            startScene.OnLoadSceneClear();
        }
      });
    });
  }
}
