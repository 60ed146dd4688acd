// The host's part: the "Group" scene (Scenes.Group), four screens (GroupController.screens): 0 the list of
// groups with the group's details (ask to join / take the request back) and "New group"; 1 the player's group
// (its name, description and leader, the members with Give and Exclude, the requests with Accept and Reject for
// the owner, Edit and Leave), with the give-a-thing windows; 2 the new group (the fraction's creation thing,
// then emblem, name and description); 3 the owner's edit. Back to the map.
using Assets.AR_RPG.Scripts.Group;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Trade;
using Assets.AR_RPG.Scripts.UI;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;
using Avatar = Assets.AR_RPG.Scripts.UserData.Avatar;

namespace Player
{
    public static partial class Boot
    {
        static void BuildGroupScene()
        {
            var root = Ui.Root("Group");
            var controller = root.AddComponent<GroupController>();
            var network = root.AddComponent<Group>();
            var t = root.transform;
            controller.network = network;
            network.controller = controller;
            network.waitIndicator = BuildWaitIndicator(t, "GroupWait", "Please wait…");
            network.modalWindow = ButtonTexts(Ui.ModalQuestion<ModalQuestionWindow>(t, "GroupMessage"));
            Ui.Text(t, "GroupTitle", "Groups");

            var list = Ui.Node(t, "GroupList", false);
            var info = Ui.Node(t, "MyGroup", false);
            var create = Ui.Node(t, "NewGroupScreen", false);
            var edit = Ui.Node(t, "EditGroupScreen", false);
            controller.screens = root.AddComponent<ScreenListener>();
            controller.screens.screen = new[] { list, info, create, edit };

            // 0: the list and the details of a group.
            controller.listGroup = GroupRows(list.transform, "Groups", GroupLinePrefab(), "No groups yet");
            Ui.Button(list.transform, "NewGroup", "New group", controller.screens, "SwitchScreen", 2);
            var details = Ui.Add<ModalGroup>(list.transform, "GroupDetails", false);
            controller.modalInfoGroup = details;
            details.network = network;
            details.icon = Ui.Image(details.transform, "DetailsEmblem");
            details.name = Ui.Text(details.transform, "DetailsName");
            details.description = Ui.Text(details.transform, "DetailsDescription");
            details.btn = Ui.Button(details.transform, "Apply", "", details, "Tap");
            details.btnText = details.btn.GetComponentInChildren<Text>(true);
            Ui.Button(details.transform, "CloseDetails", "Close", details, "Hide");

            // 1: the player's group.
            controller.fullController = MyGroupScreen(info, controller, edit);

            // 2: a new group: the creation thing, then the form.
            var form = Ui.Add<MakeInfo>(create.transform, "NewGroupForm", false);
            controller.makeGroup = form;
            var requirement = Window<GroupCreateWindow>(create.transform, "Requirement", "To found a group you need");
            requirement.makeInfo = form;
            requirement.buttonThing = Ui.Button(requirement.rootWindow, "NeededThing", "", null, null);
            requirement.imageThing = Ui.Image(requirement.buttonThing.transform, "Icon");
            requirement.nameThing = Ui.Text(requirement.buttonThing.transform, "Name");
            requirement.buttonCreate = Ui.Button(requirement.rootWindow, "Next", "Next", form.gameObject, "SetActive", true);
            requirement.buttonCreate.onClick.AddPersistentListener(requirement, "Hide");
            form.info = new CreationInfo();
            form.avatar = GroupEmblems(form.transform, "NewEmblem");
            form.icon = Ui.Image(form.transform, "NewGroupEmblem");
            // The plus mark is a blank 4×4 sprite from BlankSprite, not drawn art.
            form.plus = BlankSprite("Plus");
            form.name = Ui.Input(form.transform, "NewGroupName");
            form.name.onEndEdit.AddPersistentListener(form, "SetName", form.name);
            form.description = Ui.Input(form.transform, "NewGroupDescription");
            form.description.onEndEdit.AddPersistentListener(form, "SetDescription", form.description);
            form.btnCreate = Ui.Button(form.transform, "CreateGroup", "Create the group", controller, "CreateGroup");
            Ui.Button(create.transform, "CancelNewGroup", "Cancel", controller.screens, "SwitchScreen", 0);

            BackToMap(t);
            Ui.Activate();
        }

        /// <summary>Screen 1: the group's info, the members and requests tabs, the owner's and the member's buttons,
        /// the give-a-thing windows; and screen 3, the owner's edit.</summary>
        static FullInfoGroupController MyGroupScreen(GameObject info, GroupController controller, GameObject editScreen)
        {
            var t = info.transform;
            var full = info.AddComponent<FullInfoGroupController>();
            full.group = controller;
            full.network = info.AddComponent<FullGroup>();
            full.network.controller = full;
            full.network.waitIndicator = controller.network.waitIndicator;
            full.network.modalWindow = controller.network.modalWindow;

            var about = Ui.Add<InfoAboutGroup>(t, "About");
            full.infoAboutGroup = about;
            about.icon = Ui.Image(about.transform, "Emblem");
            about.name = Ui.Text(about.transform, "Name");
            about.description = Ui.Text(about.transform, "Description");
            about.leader = Ui.Text(about.transform, "Leader");
            about.btnOwner = Ui.Node(about.transform, "OwnerButtons");
            Ui.Button(about.btnOwner.transform, "EditGroup", "Edit", controller.screens, "SwitchScreen", 3);
            Ui.Button(about.btnOwner.transform, "DisbandGroup", "Leave and disband", full, "LeaveGroup");
            about.btnMember = Ui.Node(about.transform, "MemberButtons");
            Ui.Button(about.btnMember.transform, "LeaveGroup", "Leave", full, "LeaveGroup");

            // The tabs over the two lists; the requests' tab is the owner's only.
            var members = Ui.Node(t, "Members");
            var requests = Ui.Node(t, "Requests", false);
            full.screens = info.AddComponent<ScreenListener>();
            full.screens.screen = new[] { members, requests };
            Ui.Button(t, "MembersTab", "Members", full.screens, "SwitchScreen", 0);
            full.applicationsInset = Ui.Button(t, "RequestsTab", "Requests", full.screens, "SwitchScreen", 1).gameObject;
            full.members = GroupRows(members.transform, "MemberRows", MemberPrefab("Member", "GiveTo", "Give a thing", "Exclude", "Exclude"), "No one else yet");
            full.applications = GroupRows(requests.transform, "RequestRows", MemberPrefab("Applicant", "AcceptRequest", "Accept", "RejectRequest", "Reject"), "No requests");

            // Giving a thing to a member: the thing and count, and the bag to pick from.
            var transfer = Ui.Add<WindowTransferController>(t, "Transfer");
            full.transferController = transfer;
            transfer.windowSelectThing = SelectThingWindow(transfer.transform, "PickThing");
            var tender = Window<TransferItemTender>(transfer.transform, "GiveWindow", null);
            transfer.windowTender = tender;
            tender.headerText = Ui.Text(tender.rootWindow, "GiveHeader", "Give a thing");
            tender.windowTenderItemOutThing = TransferThing(tender.rootWindow, "Give", "Choose a thing");
            var give = Ui.Button(tender.rootWindow, "GiveAction", "Give", tender, "OnPressDownButton");
            tender.buttonWindow = give.GetComponentInChildren<Text>(true);
            Ui.Button(tender.rootWindow, "GiveClose", "Close", tender, "OnPressClose");
            tender.modalQuestionWindow = ButtonTexts(Ui.ModalQuestion<ModalQuestionWindow>(tender.transform, "GiveMessage"));

            // Screen 3: the owner's edit.
            var edit = editScreen.AddComponent<EditInfo>();
            full.edit = edit;
            edit.network = full.network;
            edit.info = new SmallGroupInfo();
            edit.avatar = GroupEmblems(editScreen.transform, "EditEmblem");
            edit.icon = Ui.Image(editScreen.transform, "EditGroupEmblem");
            edit.name = Ui.Input(editScreen.transform, "EditGroupName");
            edit.name.onEndEdit.AddPersistentListener(edit, "SetName", edit.name);
            edit.description = Ui.Input(editScreen.transform, "EditGroupDescription");
            edit.description.onEndEdit.AddPersistentListener(edit, "SetDescription", edit.description);
            Ui.Button(editScreen.transform, "SaveGroup", "Save", edit, "EditInfomation");
            Ui.Button(editScreen.transform, "CancelEdit", "Cancel", controller.screens, "SwitchScreen", 1);
            return full;
        }

        /// <summary>A list that ListCreator fills: its rows under Rows, or the empty text.</summary>
        static ListCreator GroupRows(Transform parent, string name, GameObject row, string emptyText)
        {
            var list = Ui.Add<ListCreator>(parent, name);
            list.content = Ui.Node(list.transform, "Rows").transform;
            list.obj = row;
            using (PlayerLoop.AssetScope()) list.empty = Ui.Text(null, "Empty", emptyText).gameObject;
            return list;
        }

        /// <summary>A row of the group list: emblem, name, leader and member count; a tap shows the details.</summary>
        static GameObject GroupLinePrefab()
        {
            using (PlayerLoop.AssetScope())
            {
                var row = Ui.Add<MultiImageButton>(null, "GroupRow");
                row.targetGraphic = row.gameObject.AddComponent<Image>();
                var line = row.gameObject.AddComponent<GroupLine>();
                line.avatar = Ui.Image(row.transform, "Emblem");
                line.name = Ui.Text(row.transform, "Name");
                line.leader = Ui.Text(row.transform, "Leader");
                line.members = Ui.Text(row.transform, "Count");
                row.gameObject.AddComponent<NamedByText>().text = line.name;
                return row.gameObject;
            }
        }

        /// <summary>A member's or applicant's row: avatar, name, level and the two answers.</summary>
        static GameObject MemberPrefab(string name, string top, string topLabel, string bottom, string bottomLabel)
        {
            using (PlayerLoop.AssetScope())
            {
                var row = Ui.Node(null, name);
                var element = row.AddComponent<ListElement>();
                element.avatarRoot = (RectTransform)Ui.Node(row.transform, "Avatar").transform;
                SetSerialized(element, "avatar", Ui.Image(element.avatarRoot, "AvatarImage"));
                element.name = Ui.Text(row.transform, "Name");
                element.lvl = Ui.Text(row.transform, "Level");
                element.btnTop = Ui.Button(row.transform, top, topLabel, null, null);
                element.btnBottom = Ui.Button(row.transform, bottom, bottomLabel, null, null);
                return row;
            }
        }

        /// <summary>The fraction's group emblems to choose from (GroupAvatarDownloader loads them); a tap takes one.</summary>
        static Avatar GroupEmblems(Transform parent, string name)
        {
            var holder = Ui.Node(parent, name);
            var avatar = holder.AddComponent<Avatar>();
            // There are two emblem slots, and each button passes its own index, 0 or 1, to Select.
            avatar.image = new Avatar.AvatarInfo[2];
            for (int i = 0; i < avatar.image.Length; i++)
            {
                var button = Ui.Button(holder.transform, name + (i + 1), "Emblem " + (i + 1), avatar, "Select", i);
                button.onClick.AddPersistentListener(avatar, "EndEdit");
                avatar.image[i] = new Avatar.AvatarInfo { url = string.Empty, image = Ui.Image(button.transform, "Picture") };
            }
            avatar.imgPicker = holder.AddComponent<ImagePicker>();
            avatar.imgPicker.type = ImagePicker.TypeOfImages.gerb;
            avatar.imgPicker.targetImage = Ui.Image(holder.transform, "Picked");
            holder.AddComponent<GroupAvatarDownloader>().avatar = avatar;
            return avatar;
        }

        /// <summary>The thing to give and its count: a tap on it opens the bag.</summary>
        static TransferWindowTenderItem TransferThing(Transform parent, string name, string label)
        {
            var item = Ui.Add<TransferWindowTenderItem>(parent, name);
            item.buttonImage = Ui.Button(item.transform, name + "Thing", label, item, "OnPressImage");
            item.imageItem = Ui.Image(item.buttonImage.transform, "Icon");
            item.textName = Ui.Text(item.transform, "Name", "-");
            item.buttonsIncDec = CountBox(item.transform, name);
            return item;
        }

        /// <summary>A count with its + and - buttons (ButtonsIncDec).</summary>
        static ButtonsIncDec CountBox(Transform parent, string name)
        {
            var count = Ui.Add<ButtonsIncDec>(parent, name + "Count");
            count.countText = Ui.Text(count.transform, "Value");
            count.buttonInc = CountButton(count.transform, name + "More", "+");
            count.butttonDec = CountButton(count.transform, name + "Less", "-");
            return count;
        }
    }
}
