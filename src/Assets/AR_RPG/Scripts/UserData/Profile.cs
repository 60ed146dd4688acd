/*
 * Runs the profile screen's server requests: changing the avatar, fetching the character again,
 * and logging out. Each request shows the wait indicator and hides it when the reply arrives. On a
 * non-zero code it shows the reply error, with a close handler that hides the window. A successful
 * avatar update leads into GetCharacterInfo, whose success makes ProfileController redraw the
 * profile; a successful logout loads the character creation scene.
 */
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.SceneLoaderScripts;
using Assets.NetworkApi.Scripts.Api.Commands.User;
using static Assets.NetworkApi.Scripts.Api.Commands.User.GetCharacter;
using static Assets.NetworkApi.Scripts.Api.Commands.User.Logout;
using static Assets.NetworkApi.Scripts.Api.Commands.User.UpdateUserInfo;
using System.Collections;
using UnityEngine.UI;
using Params = Assets.NetworkApi.Scripts.Api.Commands.User.GetCharacter.Params;

namespace Assets.AR_RPG.Scripts.UserData
{
    public class Profile : UnityEngine.MonoBehaviour
    {
        public SelectSceneLoader characterCreationScene;
        public ModalQuestionWindow modalWindow;
        public WaitIndicator waitIndicator;

        public ProfileController controller;

        public IEnumerator UpdateCharacterInfo(string name, string url)
        {
            waitIndicator.Show();
            // Waits one frame after showing the indicator, so it is visible before the request is
            // built.
            yield return null;
            // Targets the character in currentPlayerCharacterInfo, with the new avatar URL.
            Assets.NetworkApi.Scripts.Api.Commands.User.UpdateUserInfo.Params paramsRequest = new Assets.NetworkApi.Scripts.Api.Commands.User.UpdateUserInfo.Params() { characterId = GlobalGameInfo.currentPlayerCharacterInfo.characterId, avatarUrl = url };
            UpdateUserInfo command = new UpdateUserInfo(paramsRequest);
            NetworkController.SendBackToReply<Assets.NetworkApi.Scripts.Api.Commands.User.UpdateUserInfo.Reply>(command, reply =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    // Started as a new coroutine; GetCharacterInfo shows the indicator again.
                    StartCoroutine(GetCharacterInfo(GlobalGameInfo.selfInfo.activeCharacterId));
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply, null);
                    modalWindow.OnPressClose = () =>
                    {
                        modalWindow.Hide();
                    };
                }
            });
        }

        public IEnumerator GetCharacterInfo(long id)
        {
            // Shown here as well as in UpdateCharacterInfo, since ProfileController also starts
            // this coroutine on its own.
            waitIndicator.Show();
            yield return null;
            Params paramsRequest = new Params() { characterId = id };
            GetCharacter command = new GetCharacter(paramsRequest);
            NetworkController.SendBackToReply<Assets.NetworkApi.Scripts.Api.Commands.User.GetCharacter.Reply>(command, reply =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    // The reply is not read here; SetInfo redraws from
                    // GlobalGameInfo.currentPlayerCharacterInfo.
                    controller.SetInfo();
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply, null);
                    modalWindow.OnPressClose = () =>
                    {
                        modalWindow.Hide();
                    };
                }
            });
        }

        public void LogoutCharacter()
        {
            waitIndicator.Show();
            // Logout takes no arguments.
            Assets.NetworkApi.Scripts.Api.Commands.User.Logout.Params param = new Assets.NetworkApi.Scripts.Api.Commands.User.Logout.Params();

            Logout command = new Logout(param);
            NetworkController.SendBackToReply<Assets.NetworkApi.Scripts.Api.Commands.User.Logout.Reply>(command, reply =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    // The scene name comes from the characterCreationScene loader assigned to this
                    // component.
                    LoadScene.Load(characterCreationScene.sceneName);
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply, null);
                    modalWindow.OnPressClose = () =>
                    {
                        modalWindow.Hide();
                    };
                }
            });
        }
    }
}
