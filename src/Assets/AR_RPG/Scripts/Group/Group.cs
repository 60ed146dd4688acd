/*
 * Sends the group network requests (create, list, join request, cancel request, own requests) and
 * routes each reply back into the group UI. Every public method shows the wait indicator, packs
 * its arguments into the command's Params, and passes a typed reply callback to
 * NetworkController.SendBackToReply. Each callback first hides the indicator and treats reply.code
 * 0 as success. Any other code opens modalWindow with the reply's error, and that window's close
 * button only hides it. On success, GroupController is driven onward: create opens the full-info
 * screen, while join and cancel refresh the list and close the group modal.
 */
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.NetworkApi.Scripts.Api.Commands.Group;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Group
{
    public class Group :MonoBehaviour
    {
        [SerializeField]
        public ModalQuestionWindow modalWindow;
        [SerializeField]
        public Map3d.WaitIndicator waitIndicator;
        [SerializeField]
        public GroupController controller;

        /// <summary>
        /// The reply is read as GetGroupInfo.Reply, so on success OnCreateGroup can fill the
        /// full-info screen from it without a second request. The CreationInfo fields are sent as
        /// given, with no checks in this method.
        /// </summary>
        public void Create(CreationInfo info)
        {
            waitIndicator.Show();
            CreateGroup.Params postData = new CreateGroup.Params 
            { 
                itemObjectId = info.itemObjectId,
                name = info.name,
                description = info.description,
                iconUrl = info.iconUrl
            };
            CreateGroup data = new CreateGroup(postData);
            NetworkController.SendBackToReply<GetGroupInfo.Reply>(data, OnCreateGroup);
        }
        public void GetList()
        {
            waitIndicator.Show();
            // Asks only for page 0 with size 100, so at most 100 groups ever reach ShowList; no
            // further pages are requested.
            GetGroupList.Params postData = new GetGroupList.Params
            {
                page = 0,
                size = 100
            };
            GetGroupList data = new GetGroupList(postData);
            NetworkController.SendBackToReply<GetGroupList.Reply>(data, OnGetGroupList);
        }

        /// <summary>
        /// Sends a join request for the given group id; on success OnRequest refetches the list, so
        /// rows and the modal get fresh request state from the server.
        /// </summary>
        public void SendRequest(long id)
        {
            waitIndicator.Show();
            GroupRequest.Params postData = new GroupRequest.Params
            {
                groupId = id
            };
            GroupRequest data = new GroupRequest(postData);
            NetworkController.SendBackToReply<GroupRequest.Reply>(data, OnRequest);
        }
        /// <summary>
        /// Withdraws the player's join request for the given group; the reply is handled the same
        /// way as for SendRequest.
        /// </summary>
        public void CancelRequest(long id)
        {
            waitIndicator.Show();
            GroupRequestCancel.Params postData = new GroupRequestCancel.Params
            {
                groupId = id
            };
            GroupRequestCancel data = new GroupRequestCancel(postData);
            NetworkController.SendBackToReply<GroupRequestCancel.Reply>(data, OnCancelRequest);
        }

        /// <summary>
        /// Sends an empty Params; the reply is used for nothing beyond the success log in
        /// OnGetMyRequest.
        /// </summary>
        public void GetMyRequests()
        {
            waitIndicator.Show();
            GetGroupRequests.Params postData = new GetGroupRequests.Params
            {
            };
            GetGroupRequests data = new GetGroupRequests(postData);
            NetworkController.SendBackToReply<GetGroupRequests.Reply>(data, OnGetMyRequest);
        }

        private void OnCreateGroup(GetGroupInfo.Reply reply)
        {
            waitIndicator.Hide();
            if (reply.code == 0)
            {
                // The owner flag is set before switching to screen 1 and filling it from the
                // reply, so the full-info view is built with the flag already true.
                controller.fullController.isOwner = true;
                controller.screens.SwitchScreen(1);
                controller.fullController.SetFullInfo(reply);
            }
            else
            {
                // On failure the error window is shown and its close handler is replaced; the same
                // pattern repeats in every callback below.
                modalWindow.ShowReplyErrorWindow(reply);
                modalWindow.OnPressClose = () =>
                {
                    modalWindow.Hide();
                };
            }
        }
        private void OnGetGroupList(GetGroupList.Reply reply)
        {
            waitIndicator.Hide();
            if (reply.code == 0)
            {
                controller.ShowList(reply);
            }
            else
            {
                modalWindow.ShowReplyErrorWindow(reply);
                modalWindow.OnPressClose = () =>
                {
                    modalWindow.Hide();
                };
            }
        }
        private void OnRequest(GroupRequest.Reply reply)
        {
            waitIndicator.Hide();
            if (reply.code == 0)
            {
                // GroupController.GetList sends the list request on the next frame, then the group
                // modal is closed.
                controller.GetList();
                controller.modalInfoGroup.Hide();
            }
            else
            {
                modalWindow.ShowReplyErrorWindow(reply);
                modalWindow.OnPressClose = () =>
                {
                    modalWindow.Hide();
                };
            }
        }
        private void OnCancelRequest(GroupRequestCancel.Reply reply)
        {
            waitIndicator.Hide();
            if (reply.code == 0)
            {
                controller.GetList();
                controller.modalInfoGroup.Hide();
            }
            else
            {
                modalWindow.ShowReplyErrorWindow(reply);
                modalWindow.OnPressClose = () =>
                {
                    modalWindow.Hide();
                };
            }

        }
        private void OnGetMyRequest(GetGroupRequests.Reply reply)
        {
            waitIndicator.Hide();
            if (reply.code == 0)
            {
                Debug.Log("My Request Has Been Get");
            }
            else
            {
                modalWindow.ShowReplyErrorWindow(reply);
                modalWindow.OnPressClose = () =>
                {
                    modalWindow.Hide();
                };
            }
        }
    }
}
