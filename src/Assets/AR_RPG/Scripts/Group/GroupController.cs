/*
 * Drives the group scene: on start it chooses between the group list and the player's own group,
 * and it turns list replies into clickable rows. It links the parts together: pull-to-refresh
 * calls Group.GetList, a row click opens ModalGroup with that group's info, and creation sends
 * MakeInfo's collected data through Group. Screen 0 of ScreenListener is the list and screen 1 is
 * the full group info.
 */
using Assets.AR_RPG.Scripts.UI;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Group;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Group
{
    public class GroupController :AwakeAfterCharInitBase
    {
        [SerializeField]
        public FullInfoGroupController fullController;
        [SerializeField]
        public ScreenListener screens;
        [SerializeField]
        public ModalGroup modalInfoGroup;
        [SerializeField]
        public Group network;
        [SerializeField]
        public ListCreator listGroup;
        [SerializeField]
        public MakeInfo makeGroup;

        protected override void InitSceneAwake()
        {

            // GetBool yields a nullable, so a missing stat counts as not owner.
            fullController.isOwner = GlobalGameInfo.currentPlayerCharacterInfo.stats.GetBool("is_group_owner") ?? false;
            listGroup.updateList = network.GetList;
            var groupId = GlobalGameInfo.currentPlayerCharacterInfo.stats.GetLong("group_id");
            // A group_id of -1 means no group, so the list is shown and fetched; any other value
            // opens screen 1 and loads that group's full info.
            if (groupId == -1)
            {
                ShowList();
            }
            else
            {
                screens.SwitchScreen(1);
                fullController.GetFullInfo();
            }
        }

        public void ShowList()
        {
            screens.SwitchScreen(0);
            network.GetList();
        }
        /// <summary>
        /// Creates one row per returned element (at most totalElements); the loop indexes elements
        /// by row position.
        /// </summary>
        public void ShowList(GetGroupList.Reply reply)
        {
            // Example: totalElements 250 with 100 returned elements gives 100 rows. A
            // totalElements of 0 or below is passed through, so CreateList shows its single empty
            // placeholder, which the loop below skips.
            listGroup.CreateList(reply.totalElements > 0 ? System.Math.Min(reply.totalElements, reply.elements.Count()) : reply.totalElements);
            if (reply.totalElements > 0)
            {
                for (int i = 0; i < listGroup.objects.Length; i++)
                {
                    var info = listGroup.objects[i].GetComponent<GroupLine>();
                    info.name.text = reply.elements[i].name;
                    info.leader.text = Localization.Localization.GetCommon("leader_label") + ": " + reply.elements[i].owner.name;
                    info.members.text = Localization.Localization.GetCommon("party_label") + " : " + reply.elements[i].participantCount;
                    var iconUrl = "https://game-server.example/" + reply.elements[i].iconUrl;
                    ImageDowloader.LoadImage(iconUrl, (sprite, isOk) =>
                    {
                        info.avatar.sprite = sprite;
                    });
                    // Copied to a local because the for-loop variable i is shared by all the
                    // lambdas; reading reply.elements[i] inside the click handler would use the
                    // final i.
                    var about = reply.elements[i];
                    listGroup.objects[i].GetComponent<MultiImageButton>().onClick.AddListener(() =>
                    {
                        modalInfoGroup.CallModal(about);
                    });
                }
            }
        }

        public void CreateGroup()
        {
            network.Create(makeGroup.info);
        }
        public void GetList()
        {
            // Starts _GetList, which waits one frame before sending the list request; Group calls
            // this after join and cancel replies.
            StartCoroutine(_GetList());
        }
        public IEnumerator _GetList()
        {
            yield return null;
            network.GetList();
        }
    }
}
