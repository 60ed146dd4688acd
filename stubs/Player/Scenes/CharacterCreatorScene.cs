// The host's part: the "CharacterCreator" scene (build index 2): the account's slots (pick one, play or
// delete its character) and the new-character form (fraction, sex, name, avatar, create).
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.Utils;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Avatar = Assets.AR_RPG.Scripts.UserData.Avatar;

namespace Player
{
    public static partial class Boot
    {
        static readonly string[] creatorFractions = { "hunter", "witch", "vampire", "werewolf" };

        static void RegisterCharacterCreator()
        {
            SceneManager.RegisterBuilder("CharacterCreator", BuildCharacterCreatorScene);
        }

        static void BuildCharacterCreatorScene()
        {
            var root = Ui.Root("CharacterCreator");
            var controller = root.AddComponent<CharacterCreator>();
            var creator = root.AddComponent<Creator>();
            controller.creator = creator;
            creator.controller = controller;
            controller.sceneLoader = root.AddComponent<SceneLoader>();

            // The slot list, with the buttons that Slots turns on for a filled or an empty slot.
            var slotsPanel = Ui.Node(root.transform, "Slots", false);
            var slots = slotsPanel.AddComponent<Slots>();
            controller.slots = slots;
            Ui.Text(slotsPanel.transform, "Title", "Choose a slot");
            var group = slotsPanel.AddComponent<ToggleGroup>();
            slots.slots = new SlotInfo[3];
            for (int i = 0; i < slots.slots.Length; i++)
            {
                var toggle = Ui.Add<Toggle>(slotsPanel.transform, "Slot" + (i + 1));
                var info = toggle.gameObject.AddComponent<SlotInfo>();
                info.idSlot = i;
                info.characterId = -10;
                info.toggle = toggle;
                info.frame = Ui.Image(toggle.transform, "Frame");
                info.avatar = Ui.Image(info.frame.transform, "Avatar");
                info.nickname = Ui.Text(toggle.transform, "Nickname");
                info.level = Ui.Text(toggle.transform, "Level");
                toggle.group = group;
                // Unity's UnityEvent has no AddPersistentListener that takes a target, a method
                // name and an argument; Unity's UnityEventTools version works only in the editor
                // and takes a delegate. This stub's extension is given SetSlot by its name, with
                // this slot's SlotInfo as the argument.
                toggle.onValueChanged.AddPersistentListener(controller, "SetSlot", info);
                slots.slots[i] = info;
            }
            slots.frame = new Sprite[5];
            var newCharacter = Ui.Button(slotsPanel.transform, "NewCharacter", "New character", null, null);
            slots.createBtn = newCharacter.gameObject;
            slots.selectBtn = Ui.Button(slotsPanel.transform, "Play", "Play", controller, "SelectCharacter").gameObject;
            slots.deleteBtn = Ui.Button(slotsPanel.transform, "Delete", "Delete", controller, "DeleteCharacter").gameObject;

            // The new-character form: fraction, sex, name, avatar.
            var form = Ui.Node(root.transform, "NewCharacterForm", false);
            newCharacter.onClick.AddPersistentListener(slotsPanel, "SetActive", false);
            newCharacter.onClick.AddPersistentListener(form, "SetActive", true);
            Ui.Text(form.transform, "Title", "New character");

            var fractionPanel = Ui.Node(form.transform, "Fraction");
            var description = fractionPanel.AddComponent<FractionDescription>();
            controller.fraction = description;
            foreach (string fraction in creatorFractions)
            {
                string title = char.ToUpperInvariant(fraction[0]) + fraction.Substring(1);
                var button = Ui.Button(fractionPanel.transform, title, title, null, null);
                var selector = button.gameObject.AddComponent<FractionSelector>();
                selector.fraction = fraction;
                button.onClick.AddPersistentListener(controller, "SetFraction", selector);
            }
            description.description = Ui.Text(fractionPanel.transform, "Description").gameObject.AddComponent<Localize>();
            description.model3D = Ui.Node(fractionPanel.transform, "Model");
            var spinner = fractionPanel.AddComponent<ModelSpinner>();
            spinner.person = description.model3D.transform;
            spinner.speedRotation = 1f;
            description.models = new FractionDescription.FractionModel[creatorFractions.Length];
            using (PlayerLoop.AssetScope())
            {
                for (int i = 0; i < creatorFractions.Length; i++)
                    description.models[i] = new FractionDescription.FractionModel
                    {
                        male = CharacterModel(creatorFractions[i] + "_male"),
                        female = CharacterModel(creatorFractions[i] + "_female"),
                    };
            }

            var sexPanel = Ui.Node(form.transform, "Sex");
            Ui.Button(sexPanel.transform, "Male", "Male", controller, "SetGender", "male");
            Ui.Button(sexPanel.transform, "Female", "Female", controller, "SetGender", "female");

            var nickname = Ui.Input(form.transform, "Nickname");
            description.name = nickname;
            nickname.onEndEdit.AddPersistentListener(controller, "SetNickname", nickname);

            var avatarPanel = Ui.Node(form.transform, "Avatars");
            var avatar = avatarPanel.AddComponent<Avatar>();
            controller.avatar = avatar;
            avatar.image = new Avatar.AvatarInfo[3];
            for (int i = 0; i < avatar.image.Length; i++)
            {
                var button = Ui.Button(avatarPanel.transform, "Avatar" + (i + 1), "Avatar " + (i + 1), avatar, "Select", i);
                avatar.image[i] = new Avatar.AvatarInfo
                {
                    url = string.Empty,
                    image = Ui.Image(button.transform, "Picture"),
                    glow = Ui.Image(button.transform, "Glow"),
                };
            }
            avatar.imgPicker = avatarPanel.AddComponent<ImagePicker>();
            avatar.imgPicker.type = ImagePicker.TypeOfImages.avatar;
            avatar.imgPicker.targetImage = Ui.Image(avatarPanel.transform, "Photo");

            Ui.Button(form.transform, "Create", "Create character", controller, "CreateCharacter");
            var back = Ui.Button(form.transform, "Back", "Back", null, null);
            back.onClick.AddPersistentListener(form, "SetActive", false);
            back.onClick.AddPersistentListener(slotsPanel, "SetActive", true);

            // Waiting, errors and the delete question.
            var wait = Ui.Add<WaitIndicator>(root.transform, "WaitIndicator", false);
            wait.root = wait.transform;
            Ui.Text(wait.transform, "Text", "Please wait...");
            creator.waitIndicator = wait;
            avatar.waitIndicator = wait;
            creator.modalWindow = ButtonTexts(Ui.ModalQuestion<ModalQuestionWindow>(root.transform, "ErrorWindow"));
            var question = ButtonTexts(Ui.ModalQuestion<ModalQuestionWindow>(root.transform, "DeleteWindow"));
            question.buttonLeftButton.name = "DeleteNo";
            question.buttonRightButton.name = "DeleteYes";
            question.buttonCenterButton.name = "DeleteOk";
            controller.modal = question;
            Ui.Activate();
        }

        /// <summary>The labels of a message box's buttons, which sit under its inactive root (Ui.ModalQuestion
        /// looks for them among active objects only and finds none).</summary>
        static ModalQuestionWindow ButtonTexts(ModalQuestionWindow window)
        {
            window.textLeftButton = window.buttonLeftButton.GetComponentInChildren<Text>(true);
            window.textRightButton = window.buttonRightButton.GetComponentInChildren<Text>(true);
            window.textCenterButton = window.buttonCenterButton.GetComponentInChildren<Text>(true);
            return window;
        }

        /// <summary>A character model (art is blank): what FractionDescription instantiates under its model holder.</summary>
        static GameObject CharacterModel(string name)
        {
            var model = new GameObject(name);
            model.AddComponent<Animator>();
            return model;
        }
    }
}
