/*
 * Builds the group screens: editing a group's name, description and icon, and showing its members
 * and pending applications. FullGroup wraps each group request in the same way: it shows the wait
 * indicator, sends the request, and hides the indicator on reply. On success it calls back into
 * FullInfoGroupController; on failure it shows an error dialog that hides itself when closed.
 * FullInfoGroupController picks the owner or member layout, fetches the group's info, and fills
 * both lists with buttons bound to accept, reject, exclude and item transfer. After each change it
 * fetches the info again. EditInfo gathers edits into a SmallGroupInfo and sends them through
 * FullGroup.Refresh.
 */
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Commands.Group;
using Assets.NetworkApi.Scripts.Api.Scripts;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Group
{
    public class AboutFields : MonoBehaviour
    {
        public Image icon;
        public InputField name;
        public InputField description;
    }

    public class AboutGroup : MonoBehaviour
    {
        public Image icon;
        public Text name;
        public Text description;
    }

    /// <summary>
    /// Serializable request parameters for creating a group from an item, with its name,
    /// description and icon path.
    /// </summary>
    [Serializable]
    public class CreationInfo : NetworkApi.Scripts.Api.Scripts.BaseParams
    {
        public long itemObjectId;
        public string name;
        public string description;
        public string iconUrl;
    }

    /// <summary>
    /// Keeps info in step with the input fields and the avatar picker, so EditInfomation can send
    /// the current values as they are.
    /// </summary>
    public class EditInfo : AboutFields
    {
        public SmallGroupInfo info;
        public UserData.Avatar avatar;
        public FullGroup network;

        /// <summary>
        /// An avatar chosen in the picker becomes the group icon through SetIcon.
        /// </summary>
        private void Awake()
        {
            avatar.UrlReady = SetIcon;
        }

        /// <summary>
        /// Writes the texts into the fields and then copies them into info, so info matches the
        /// screen even if the user never edits a field.
        /// </summary>
        public void SetInfo(string _name, string _iconUrl, string _description)
        {
            SetIcon(_iconUrl);
            name.text = _name;
            SetName(name);
            description.text = _description;
            SetDescription(description);
        }

        /// <summary>
        /// Stores the icon path in info at once, before the download finishes; the sprite is set in
        /// the callback whatever isOk reports.
        /// </summary>
        public void SetIcon(string iconUrl)
        {
            info.iconUrl = iconUrl;
            ImageDowloader.LoadImage("https://game-server.example/" + iconUrl, delegate (Sprite sprite, bool isOk)
            {
                icon.sprite = sprite;
            });
        }

        public void SetName(InputField name)
        {
            info.name = name.text;
        }

        public void SetDescription(InputField description)
        {
            info.description = description.text;
        }

        /// <summary>
        /// On success, FullGroup.Refresh switches the controller to screen 1 and fetches the group
        /// again.
        /// </summary>
        public void EditInfomation()
        {
            network.Refresh(info);
        }
    }

    public class FullGroup : MonoBehaviour
    {
        public AR_RPG.Scripts.Map3d.Windows.ModalQuestionWindow modalWindow;
        public AR_RPG.Scripts.Map3d.WaitIndicator waitIndicator;
        public FullInfoGroupController controller;

        /// <summary>
        /// Needs GlobalGameInfo.currentPlayerCharacterInfo to be set, because its objectId is read
        /// for the request. On success the items go to the transfer window through ShowMyItems.
        /// </summary>
        public void GetInventory()
        {
            waitIndicator.Show();
            var request = new GetCharInventory(new GetCharInventory.Params()
            {
                objectId = GlobalGameInfo.currentPlayerCharacterInfo.objectId
            });
            Network.NetworkController.SendBackToReply<GetCharInventory.Reply>(request, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == ResponseCode.OK)
                {
                    controller.ShowMyItems(reply.items);
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);

                    // Set after each error window is shown, replacing any earlier close handler;
                    // the same step follows every failed reply below.
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        /// <summary>
        /// Sends the target character, the item's object id and the count; on success it only logs,
        /// and the group info is not fetched again.
        /// </summary>
        public void Transfer(long character, long item, int countItems)
        {
            waitIndicator.Show();
            var request = new TransferItem(new TransferItem.Params()
            {
                characterId = character,
                itemObjectId = item,
                count = countItems
            });
            Network.NetworkController.SendBackToReply<TransferItem.Reply>(request, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == ResponseCode.OK)
                {
                    Debug.Log("Has been get Reply");
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);

                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        /// <summary>
        /// Sends the edited name, description and icon path; on success it goes to screen 1 and
        /// reloads the group.
        /// </summary>
        public void Refresh(SmallGroupInfo info)
        {
            waitIndicator.Show();
            var request = new UpdateGroup(new UpdateGroup.Params()
            {
                name = info.name,
                description = info.description,
                iconUrl = info.iconUrl
            });
            Network.NetworkController.SendBackToReply<UpdateGroup.Reply>(request, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == ResponseCode.OK)
                {
                    controller.group.screens.SwitchScreen(1);
                    controller.GetFullInfo();
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);

                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        /// <summary>
        /// On success the whole reply goes to SetFullInfo, which rebuilds both lists and the
        /// header.
        /// </summary>
        public void GetInfo(long id)
        {
            waitIndicator.Show();
            var request = new GetGroupInfo(new GetGroupInfo.Params()
            {
                groupId = id
            });
            Network.NetworkController.SendBackToReply<GetGroupInfo.Reply>(request, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == ResponseCode.OK)
                {
                    controller.SetFullInfo(reply);
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);

                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        /// <summary>
        /// The same request handles both answers to an application: response true accepts it and
        /// false rejects it; on success the group is reloaded.
        /// </summary>
        public void ResponseRequest(long id, bool response)
        {
            waitIndicator.Show();
            var request = new GroupResponse(new GroupResponse.Params()
            {
                characterId = id,
                accept = response
            });
            Network.NetworkController.SendBackToReply<GroupResponse.Reply>(request, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == ResponseCode.OK)
                {
                    controller.GetFullInfo();
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);

                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        public void Exclude(long id)
        {
            waitIndicator.Show();
            var request = new GroupExclude(new GroupExclude.Params()
            {
                characterId = id
            });
            Network.NetworkController.SendBackToReply<GroupExclude.Reply>(request, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == ResponseCode.OK)
                {
                    controller.GetFullInfo();
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);

                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }

        /// <summary>
        /// On success it returns to the group list through the controller.
        /// </summary>
        public void Leave()
        {
            waitIndicator.Show();
            var request = new GroupLeave(new GroupLeave.Params());
            Network.NetworkController.SendBackToReply<GroupLeave.Reply>(request, (reply) =>
            {
                waitIndicator.Hide();
                if (reply.code == ResponseCode.OK)
                {
                    controller.ToGroupList();
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);

                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
            });
        }
    }

    public class FullInfoGroupController : MonoBehaviour
    {
        public WindowTransferController transferController;
        public FullGroup network;
        public GroupController group;
        public ScreenListener screens;
        public InfoAboutGroup infoAboutGroup;
        public EditInfo edit;
        public ListCreator members;

        public ListCreator applications;
        /// <summary>
        /// false - member true - leader
        /// </summary>
        public bool isOwner = false;

        public GameObject applicationsInset;

        private void Awake()
        {
            transferController.OnTransferItem = CompleteTransfer;
        }

        /// <summary>
        /// Each time the screen opens it starts on screen 0 and applies the owner or member layout.
        /// </summary>
        private void OnEnable()
        {
            screens.SwitchScreen(0);
            if (isOwner)
            {
                SetOwner();
            }
            else
            {
                SetMember();
            }
        }

        /// <summary>
        /// Owners see the applications tab and the owner buttons, and the leader label is hidden.
        /// </summary>
        public void SetOwner()
        {
            applicationsInset.SetActive(true);
            infoAboutGroup.btnOwner.SetActive(true);
            infoAboutGroup.btnMember.SetActive(false);
            infoAboutGroup.leader.gameObject.SetActive(false);
        }

        public void SetMember()
        {
            applicationsInset.SetActive(false);
            infoAboutGroup.btnOwner.SetActive(false);
            infoAboutGroup.btnMember.SetActive(true);
            infoAboutGroup.leader.gameObject.SetActive(true);
        }

        public void GetFullInfo()
        {
            StartCoroutine(_GetFullInfo());
        }
        /// <summary>
        /// Waits one frame, then requests the group named by the current character's group_id stat,
        /// using 0 when that stat gives null.
        /// </summary>
        IEnumerator _GetFullInfo()
        {
            yield return null;
            network.GetInfo(GlobalGameInfo.currentPlayerCharacterInfo.stats.GetLong("group_id") ?? 0);
        }

        /// <summary>
        /// The lists are given GetFullInfo as their refresh action. Each list is rebuilt only when
        /// its array is present, so a null array leaves the old rows in place. reply.owner must not
        /// be null.
        /// </summary>
        public void SetFullInfo(GetGroupInfo.Reply reply)
        {
            members.updateList = GetFullInfo;
            applications.updateList = GetFullInfo;
            if (reply.participants != null)
            {
                // Member rows: the first button opens the item transfer and the second excludes
                // the member.
                SetList(reply.participants, members, OpenTransfer, Exclude);
            }

            if (reply.requests != null)
            {
                // Application rows: the first button accepts and the second rejects.
                SetList(reply.requests, applications, Accept, Reject);
            }
            infoAboutGroup.name.text = reply.name;
            infoAboutGroup.description.text = reply.description;
            infoAboutGroup.leader.text = reply.owner.name;
            ImageDowloader.LoadImage("https://game-server.example/" + reply.iconUrl, delegate (Sprite sprite, bool isOk)
            {
                infoAboutGroup.icon.sprite = sprite;
            });
            edit.SetInfo(reply.name, reply.iconUrl, reply.description);
        }

        /// <summary>
        /// Builds rows from the entries whose characterId differs from the current player's,
        /// growing the array one entry at a time. For example, 3 participants that include the
        /// player give 2 rows.
        /// </summary>
        public void SetList(Participant[] participant, ListCreator list, Action<long> first, Action<long> second)
        {
            Participant[] participants = new Participant[0];
            int j = 0;
            for (int i = 0; i < participant.Length; i++)
            {
                if (GlobalGameInfo.currentPlayerCharacterInfo.characterId != participant[i].characterId)
                {
                    Array.Resize(ref participants, participants.Length + 1);
                    participants[j] = participant[i];
                    j++;
                }
            }
            // CreateList must provide at least this many objects, each with a ListElement, because
            // they are indexed in the loop below.
            list.CreateList(participants.Length);
            if (participants.Length > 0)
            {
                ListElement info = new ListElement();
                for (int i = 0; i < participants.Length; i++)
                {
                    info = list.objects[i].GetComponent<ListElement>();
                    info.name.text = participants[i].name;
                    info.lvl.text = participants[i].level.ToString();
                    // Copied into a local so that each lambda keeps its own row's id; the loop
                    // variable i is shared, and reading participants[i] at click time would use
                    // its final value.
                    var id = participants[i].characterId;
                    info.btnTop.onClick.AddListener(() => { first(id); } );
                    // Only an owner gets a working second button; for members it is hidden.
                    if (isOwner)
                    {
                        info.btnBottom.onClick.AddListener(() => { second(id); });
                    }
                    else
                    {
                        info.btnBottom.gameObject.SetActive(false);
                    }
                    // A per-row copy, so that the download callback sets the avatar on its own
                    // row.
                    var element = info;
                    ImageDowloader.LoadImage("https://game-server.example/" + participants[i].avatarUrl, delegate (Sprite sprite, bool isOk)
                    {
                        element.SetAvatarImageSprite(sprite);
                    });
                }
            }
        }

        public void Accept(long id)
        {
            network.ResponseRequest(id, true);
        }

        public void Reject(long id)
        {
            network.ResponseRequest(id, false);
        }

        public void Exclude(long id)
        {
            network.Exclude(id);
        }

        /// <summary>
        /// Keeps the target character on the transfer controller and then loads the player's
        /// inventory. The transfer is sent later from CompleteTransfer when the user confirms a
        /// choice.
        /// </summary>
        public void OpenTransfer(long id)
        {
            transferController.transferCharacter = id;
            network.GetInventory();
        }

        /// <summary>
        /// Called through transferController.OnTransferItem, which is set in Awake. It sends the
        /// chosen item's object id and count to the character stored by OpenTransfer.
        /// </summary>
        private void CompleteTransfer(TransferItemTender.ResultSelectTender result)
        {
            network.Transfer(transferController.transferCharacter, result.itemOut.inventoryItem.objectId, result.countOut);
        }

        public void ShowMyItems(DataFromApi.InventoryItem[] inventoryItems)
        {
            Debug.Log("Show List Items");
            transferController.ShowWindowCreateNewMyOffer(inventoryItems);
        }

        public void LeaveGroup()
        {
            network.Leave();
        }

        public void ToGroupList()
        {
            group.ShowList();
        }
    }
}
