/*
 * Debug login helper. In Start it switches its own GameObject off unless GlobalValues.IsDebug is
 * set. Login sends credentials and stores the returned token. It then drops the websocket so that
 * it reconnects with that token, waits, and fetches the user's character list into GlobalGameInfo.
 * Half a second after that it raises eventConnect. An error reply at either step shows errorWindow
 * and stops the chain, so eventConnect is not raised.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Authorization;
using Assets.NetworkApi.Scripts.Api.Commands.User;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using UnityEngine;

public class AutoAuthorization : MonoBehaviour
{



    [Serializable]
    public class EventConnectDebug : UnityEngine.Events.UnityEvent
    {
    }

    /// <summary>
    /// Raised at the end of a successful login chain, but only when isSendEvent is true.
    /// </summary>
    [SerializeField] public EventConnectDebug eventConnect;

    public ModalQuestionWindow errorWindow;

    public bool isSendEvent = true;


    /// <summary>
    /// Each of these three methods logs in with its own fixed test account.
    /// </summary>
    public void OnPetaPupkin()
    {
        StartCoroutine(Login("TestPlayer", "<password>"));
    }



    public void OnPetaPupkin2()
    {
        StartCoroutine(Login("TestPlayer2", "<password>"));
    }

    public void OnPetaPupkin3()
    {
        StartCoroutine(Login("TestPlayer3", "<password>"));
    }


    public IEnumerator Login(string login, string pass)
    {
        // Skips the login while an error is on screen.
        if (errorWindow.isShow())
        {
            yield break;
        }
        // Waits one frame, then resets UpdateObjectsFromApi before sending the login.
        yield return null;
        UpdateObjectsFromApi.Init();

        var paramsRequest = new Login.Params()
        {
            login = login,
            password = pass
        };
        var command = new Login(paramsRequest);

        yield return NetworkController.SendBackToReplyByEnumerator<Login.Reply>(command, (reply =>
        {
            if (reply.error != 0)
            {
                ShowErrorWindow(reply);
                return;
            }
            GlobalApiValues.token = reply.token;
            // The websocket carries the token it connected with: dropped, it connects again with this one.
            Assets.NetworkApi.Scripts.WebSocket.WebSocketClient.ForceDisconnectWithoutReconnection();
        }));

        // This reads the global token rather than this reply, so it stops only when no token is
        // stored at all.
        if (string.IsNullOrEmpty(GlobalApiValues.token))
        {
            yield break;
        }



        // Waits a fixed 1.3 s after the forced disconnect before asking for the character list.
        yield return new WaitForSeconds(1.3f);
        var getSelfParams = new GetSelf.Params()
        {
        };


        var getSelfCommand = new GetSelf(getSelfParams);

        yield return NetworkController.SendBackToReplyByEnumerator<GetSelf.Reply>(getSelfCommand, (reply =>
        {
            if (reply.error != 0)
            {
                ShowErrorWindow(reply);
                return;
            }

            if (reply.slots != null)
            {
                // Takes the objectId of each slot's character and adds it to
                // GlobalGameInfo.playerCharacterIds.
                var characterIds = reply.slots.Select(x => x.character.objectId);

                foreach (long characterId in characterIds)
                {
                    GlobalGameInfo.playerCharacterIds.Add(characterId);
                }

                GlobalGameInfo.activeCharacterId = reply.activeCharacterId;
            }
            // Started only on success. The early return above skips it, so eventConnect is not
            // raised after an error.
            StartCoroutine(AffterStartLoad());
        }));
    }

    public IEnumerator AffterStartLoad()
    {
        yield return new WaitForSeconds(0.5f);
        if (eventConnect != null && isSendEvent)
        {
            eventConnect.Invoke();
        }
    }

    public void ShowErrorWindow(Assets.NetworkApi.Scripts.Api.Scripts.BaseReply reply)
    {
        errorWindow.ShowReplyErrorWindow(reply, null);
    }

    void Start()
    {
        if (!GlobalValues.IsDebug)
        {
            gameObject.SetActive(false);
        }
    }
    
}
