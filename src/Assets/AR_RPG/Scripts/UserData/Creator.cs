/*
 * Sends the character screen's user commands to the server through NetworkController and handles
 * each reply the same way. Code 0 runs the success path; any other code shows the reply's error in
 * modalWindow, with a close handler that hides it. Creating or selecting a character sets
 * GlobalGameInfo.selfInfo.activeCharacterId and ends by loading Map3dScene. Deleting fetches user
 * info again, whose reply replaces selfInfo and makes CharacterCreator redraw its slots.
 */
using System.Collections;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.User;
using static Assets.NetworkApi.Scripts.Api.Commands.User.Create;
using static Assets.NetworkApi.Scripts.Api.Commands.User.Delete;
using static Assets.NetworkApi.Scripts.Api.Commands.User.GetCharacter;
using static Assets.NetworkApi.Scripts.Api.Commands.User.GetSelf;
using static Assets.NetworkApi.Scripts.Api.Commands.User.Select;
using UnityEngine;
using Params = Assets.NetworkApi.Scripts.Api.Commands.User.Create.Params;

namespace Assets.AR_RPG.Scripts.UserData
{
    public class Creator : MonoBehaviour
    {
        public ModalQuestionWindow modalWindow;
        public WaitIndicator waitIndicator;

        public CharacterCreator controller;

        /// <summary>
        /// Waits one frame, then fetches the character that CreateCharacter just stored as active.
        /// </summary>
        IEnumerator GetCharacter()
        {
            yield return null;
            GetCharacterInfo(GlobalGameInfo.selfInfo.activeCharacterId);
        }

        public void CreateCharacter(Params character_info)
        {
            Create command = new Create(character_info);
            NetworkController.SendBackToReply<Assets.NetworkApi.Scripts.Api.Commands.User.Create.Reply>(command, reply =>
            {
                if (reply.code == 0)
                {
                    // The new id is stored before the follow-up fetch, which reads it back from
                    // selfInfo.
                    GlobalGameInfo.selfInfo.activeCharacterId = reply.characterId;
                    GlobalGameInfo.isPlayAnimationLevelUp = false;
                    StartCoroutine(GetCharacter());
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

        public void GetUserInfo()
        {
            // Empty params: the command carries no arguments.
            Assets.NetworkApi.Scripts.Api.Commands.User.GetSelf.Params param = new Assets.NetworkApi.Scripts.Api.Commands.User.GetSelf.Params();

            GetSelf command = new GetSelf(param);
            NetworkController.SendBackToReply<Assets.NetworkApi.Scripts.Api.Commands.User.GetSelf.Reply>(command, reply =>
            {
                if (reply.code == 0)
                {
                    // The whole reply becomes the shared self info that Slots reads slot and
                    // active-character data from.
                    GlobalGameInfo.selfInfo = reply;
                    // Must follow the assignment above so the slots are drawn from the fresh data.
                    controller.UpdateSlots();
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

        /// <summary>
        /// Final step of creation: only a successful fetch of the new character loads Map3dScene;
        /// the wait indicator is hidden either way.
        /// </summary>
        public void GetCharacterInfo(long id)
        {
            waitIndicator.Show();
            Assets.NetworkApi.Scripts.Api.Commands.User.GetCharacter.Params paramsRequest = new Assets.NetworkApi.Scripts.Api.Commands.User.GetCharacter.Params() { characterId = id };
            GetCharacter command = new GetCharacter(paramsRequest);
            NetworkController.SendBackToReply<Assets.NetworkApi.Scripts.Api.Commands.User.GetCharacter.Reply>(command, reply =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    LoadScene.Load("Map3dScene");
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

        /// <summary>
        /// Coroutine form of delete; yielding on the enumerator keeps it running until the reply
        /// callback has run.
        /// </summary>
        public IEnumerator _DeleteCharacter(long id)
        {
            waitIndicator.Show();
            Assets.NetworkApi.Scripts.Api.Commands.User.Delete.Params paramsRequest = new Assets.NetworkApi.Scripts.Api.Commands.User.Delete.Params() { characterId = id };
            Delete command = new Delete(paramsRequest);
            yield return NetworkController.SendBackToReplyByEnumerator<Assets.NetworkApi.Scripts.Api.Commands.User.Delete.Reply>(command, reply =>
            {
                waitIndicator.Hide();
                if (reply.code == 0)
                {
                    // Goes through CharacterCreator, which asks this class for user info again,
                    // refreshing the slots without the deleted character.
                    controller.GetUserInfo();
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
        /// <summary>
        /// Starts the coroutine on this component, so it stops if this object is deactivated or
        /// destroyed.
        /// </summary>
        public void DeleteCharacter(long id)
        {
            StartCoroutine(_DeleteCharacter(id));
        }

        public IEnumerator SelectCharacter(long id)
        {
            yield return null;
            // The active id is changed locally before the server confirms the selection.
            GlobalGameInfo.selfInfo.activeCharacterId = id;
            Assets.NetworkApi.Scripts.Api.Commands.User.Select.Params paramsRequest = new Assets.NetworkApi.Scripts.Api.Commands.User.Select.Params() { characterId = id };
            Select command = new Select(paramsRequest);
            NetworkController.SendBackToReply<Assets.NetworkApi.Scripts.Api.Commands.User.Select.Reply>(command, reply =>
            {
                if (reply.code == 0)
                {
                    GlobalGameInfo.isPlayAnimationLevelUp = false;
                    // Resets the tracked object id to -1 and turns off the level-up animation
                    // before the map scene loads.
                    GlobalGameInfo.trackedObjectId = -1;
                    LoadScene.Load("Map3dScene");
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
