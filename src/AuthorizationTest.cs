/*
 * Test component whose buttons exercise authorization. It gets server tokens by device id, by a
 * Google Play Games code, or by login and password, and it attaches and detaches auth methods on
 * the account. It can also switch the web socket connection on and off. Awake registers an
 * account-info listener and builds a random eight-digit login. Tokens from each flow are kept in
 * fields for later calls to reuse. Detaching needs the auth ids from the latest account-info
 * event.
 */
using UnityEngine;
using Assets.AR_RPG.Scripts.UserData;
using static ServerTypes;
using UnityEngine.UI;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Scripts;
using Newtonsoft.Json;

public class AuthorizationTest : MonoBehaviour
{
    private Assets.NetworkApi.Scripts.Api.Events.Event.EventAccountInfo eventAccountInfo;
    /// <summary>
    /// Latest account info from the server; until the first event it is null, and detaching then
    /// sends nothing.
    /// </summary>
    private AccountInfoEvent accountInfoEvent;
    public Authorization authorization;
    public AuthorizationMobileCenter autorizationMobileCenter;
    public string login;
    public string tokenGoogle = string.Empty;
    public string tokenServer = string.Empty;
    public string tokenServerGoogle = string.Empty;
    public string tokenServerDeviceId = string.Empty;

    private void Awake()
    {
        eventAccountInfo = new Assets.NetworkApi.Scripts.Api.Events.Event.EventAccountInfo(OnEventAccountInfo);
        Assets.NetworkApi.Scripts.WebSocket.WebSocketClient.AddEventListener(eventAccountInfo);

        // Integer Random.Range excludes its upper bound, so each digit is 0 to 8, e.g. "30582714";
        // the digits are appended to whatever login already holds.
        for (int i = 0; i < 8; i++)
            login += UnityEngine.Random.Range(0, 9).ToString();
    }

    private void OnEventAccountInfo(AccountInfoEvent accountInfo)
    {
        accountInfoEvent = accountInfo;
        Debug.Log(accountInfo);
    }

    public void OnGetTokenDeiveceId()
    {
        authorization.AuthorizationLocalDevice((reply) =>
            {
                Debug.Log("TokenServer - " + reply.token);
                Debug.Log("TokenServer  message - " + reply.details);
                tokenServer = reply.token;
                // A device-id login turns reconnection off and stores the token for the API;
                // OnUsingDeviceIdTocken turns reconnection back on and logs in with it.
                Assets.NetworkApi.Scripts.WebSocket.WebSocketClient.isReconect = false;
                GlobalApiValues.token = tokenServer;
            });
    }

    public void OnGetTokenGooglePlay()
    {
        // The callback is assigned before StartAuthorization so that it is in place when a code
        // comes back; the code is then exchanged for a server token.
        autorizationMobileCenter.OnAuthorizationAndroidCenterOk = (s) =>
        {
            tokenGoogle = s;
            authorization.LoginGPG(tokenGoogle, (Assets.NetworkApi.Scripts.Api.Commands.Authorization.Gpg.Reply reply) =>
            {
                tokenServer = reply.token;
                Debug.Log("LoginGPG - " + reply.token);
                Debug.Log("LoginGPG  message - " + reply.details);
            });
        };
        autorizationMobileCenter.StartAuthorization();
    }

    public void OnGetTokenLoginPassword()
    {
        // Login and OnAttachLoginPassword use the same hashed password and login, so a login
        // attached there can be used here.
        string pass = Assets.NetworkApi.Scripts.Api.Scripts.Helper.Md5Sum("TestPassword");
        authorization.Login(login, pass, (Assets.NetworkApi.Scripts.Api.Commands.Authorization.Login.Reply reply) =>
        {
            Debug.Log("LoginPassword - " + reply.token);
            Debug.Log("LoginPassword  message - " + reply.details);
            tokenServer = reply.token;
        });
    }

    public void OnAttachGoogleToken()
    {
        var param = new Assets.NetworkApi.Scripts.Api.Commands.Game.AuthAttach.AuthLocalDeviceParams();
        param.authCode = tokenGoogle;
        // Once the attach reply arrives, whatever its code, the same Google code is exchanged
        // again, and the token is kept separately in tokenServerGoogle.
        authorization.AuthorizationAttach("google_play_games", param, (Assets.NetworkApi.Scripts.Api.Commands.Game.AuthAttach.Reply reply) =>
        {
            Debug.Log("OnAttachGoogleTocken: errorcode -" + reply.code);
            Debug.Log("OnAttachGoogleTocken: message -" + reply.message);

            authorization.LoginGPG(tokenGoogle, (Assets.NetworkApi.Scripts.Api.Commands.Authorization.Gpg.Reply gpgReply) =>
            {
                tokenServerGoogle = gpgReply.token;
                Debug.Log("LoginGPG - " + gpgReply.token);
                Debug.Log("LoginGPG  message - " + gpgReply.details);
            });
        });
    }

    public void OnAttachDeviceId()
    {
        Debug.Log("OnAttachDeviceId");
        var param = new Assets.NetworkApi.Scripts.Api.Commands.Game.AuthAttach.AuthLocalDeviceParams();
        param.deviceId = GlobalApiValues.device_id;
        // Both hash fields carry the same value, the MD5 of the device id with a fixed suffix.
        param.md5hash = Md5Utils.Md5Sum(param.deviceId + "salt");
        param.md5 = Md5Utils.Md5Sum(param.deviceId + "salt");
        authorization.AuthorizationAttach("local_device", param, (Assets.NetworkApi.Scripts.Api.Commands.Game.AuthAttach.Reply reply) =>
        {
            Debug.Log("OnAttachDeviceId: errorcode -" + reply.code);
            Debug.Log("OnAttachDeviceId: message -" + reply.message);
        });
    }

    public void OnAttachLoginPassword()
    {
        var param = new Assets.NetworkApi.Scripts.Api.Commands.Game.AuthAttach.AuthLocalDeviceParams();
        param.login = login;
        param.password = Assets.NetworkApi.Scripts.Api.Scripts.Helper.Md5Sum("TestPassword"); ;
        // When a Google token exists it becomes the API token, so the attach request is sent with
        // that token.
        if (!string.IsNullOrEmpty(tokenServerGoogle))
        {
            GlobalApiValues.token = tokenServerGoogle;
        }

        authorization.AuthorizationAttach("login_reg", param, (Assets.NetworkApi.Scripts.Api.Commands.Game.AuthAttach.Reply reply) =>
        {
            Debug.Log("OnAttachLoginPassword_reg: errorcode -" + reply.code);
            Debug.Log("OnAttachLoginPassword_reg: message -" + reply.message);
        });
    }

    public void OnDeatachGoogleTocken()
    {
        OnDetach("google_play_games");
    }
    public void OnDeatachDeviceIdTocken()
    {
        OnDetach("local_device");
    }

    public void OnDeatachLoginPassword()
    {
        OnDetach("login");
    }

    public void OnDetach(string type)
    {
        if(accountInfoEvent != null)
        {
            if (accountInfoEvent.authList != null)
            {
                // Each auth entry of the given type is detached with its own request; when nothing
                // matches, no request is sent.
                foreach (var auth in accountInfoEvent.authList)
                    if (auth.authType == type)
                        authorization.AuthorizationDetach(auth.authId, (Assets.NetworkApi.Scripts.Api.Commands.Game.AuthDetach.Reply reply) =>
                        {
                            Debug.Log("OnDeatach: type - " + type);
                            Debug.Log("OnDeatach: errorcode -" + reply.code);
                            Debug.Log("OnDeatach: message -" + reply.message);
                        });
            }
        }
    }

    public void OnUsingDeviceIdTocken()
    {
        // Reconnection is switched on and startConnect cleared before logging in; the Google token
        // is used when set, otherwise the last server token.
        Assets.NetworkApi.Scripts.WebSocket.WebSocketClient.isReconect = true;
        Assets.NetworkApi.Scripts.WebSocket.WebSocketClient.startConnect = false;
        if (!string.IsNullOrEmpty(tokenServerGoogle))
            authorization.SuccesfullLogin(tokenServerGoogle);
        else
            authorization.SuccesfullLogin(tokenServer);
    }

    public void OnDisconnect()
    {
        // Reverses OnUsingDeviceIdTocken's flags before forcing a disconnect.
        Assets.NetworkApi.Scripts.WebSocket.WebSocketClient.isReconect = false;
        Assets.NetworkApi.Scripts.WebSocket.WebSocketClient.startConnect = true;
        Assets.NetworkApi.Scripts.WebSocket.WebSocketClient.ForceDisconnectWithoutReconnection();
    }
}
