/*
 * A debug panel that sends admin, chat, user and login commands through apiRequest and shows each
 * reply's error text and field dump in UI Text fields. Start loads game data and fills the item
 * dropdown once the download finishes, while Update shows or hides the busy indicator from
 * apiRequest.inProcess every frame. Several handlers read character ids and amounts from
 * InputFields, build the command's Params, send it and route the reply through ShowToGui. Logging
 * in stores the returned token globally, drops the websocket when a token came back and, 0.1 s
 * later, asks for the active character to fill in characterId.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using Assets.NetworkApi.Scripts.Api.Commands.Admin;
using Assets.NetworkApi.Scripts.Api.Commands.Authorization;
using Assets.NetworkApi.Scripts.Api.Commands.Chat;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Commands.User;
using Assets.NetworkApi.Scripts.Api.Scripts;
using UnityEngine;
using UnityEngine.UI;

public class ConnectToGame : MonoBehaviour
{
    public Assets.NetworkApi.Scripts.Api.ApiRequestWWW apiRequest;

    private string userToken;

    public Text sessionId;
    public Text inWork;
    public Text lastError;
    public Text printFields;
    public InputField login;
    public InputField password;
    public InputField characterId;
    public InputField countGoldAdd;
    public InputField countExp;
    public InputField effectCharId;
    public InputField effectName;
    public Dropdown dropdownList;
    public GameInformationDownloader gameInformationDownloader;

    public Transform hideThis;

    public void AutorFromInfo()
    {
        OnAutorizationFirstVersion(login.text, password.text);
    }
    private void Start()
    {
        Assets.AR_RPG.Scripts.GlobalValues.Init();
        // Subscribing before StartLoadInfo means a download that finishes during that call still
        // reaches OnLoadOk.
        gameInformationDownloader.OnFinishedDownlodJsons += OnLoadOk;
        gameInformationDownloader.StartLoadInfo();

        // A failed request shows its error and clears the field dump, so no earlier reply is left
        // beside it.
        apiRequest.OnError = (isNetworkError, errorString) =>
        {
            lastError.text = errorString;
            printFields.text = string.Empty;
        };
    }

    private void OnLoadOk()
    {
        List<string> strings = GameResources.dictThingsDetails.Values
            .Select(x => Localization.GetThingName(x.id)).ToList();

         // The dropdown must hold raw ids, not display names, because AddItemCommand sends the
         // selected option text as itemId.
         strings = GameResources.dictThingsDetails.Values
            .Select(x => x.id).ToList();

        // Clearing first keeps a second completed download from appending a duplicate set of
        // options.
        dropdownList.ClearOptions();
        dropdownList.AddOptions(strings);
    }

    private void OnDisable()
    {
        // Start runs once per object, so after a disable and re-enable the panel no longer
        // receives OnLoadOk.
        gameInformationDownloader.OnFinishedDownlodJsons -= OnLoadOk;
    }

    public void OnSendMessageSystemMessages()
    {
        var pars = new SendSystemMessage.Params { payload = "Test system message" };
        var command = new SendSystemMessage(pars);
        apiRequest.SendBackToReply<SendSystemMessage.Reply>(command, reply =>
        {
            ShowToGui(command, reply);

            return;
        });

    }

    public void OnAddThingsToAddPowerPlace()
    {
        // Both power-place handlers share one coroutine; this one grants the commissioning items
        // and the next one grants the foundation items.
        StartCoroutine(AddThingsToCreatePowerPlace(GameResources.placeCreationInfo.commissioning));

    }

    public void OnAddThingsToCreatePowerPlace()
    {
        StartCoroutine(AddThingsToCreatePowerPlace(GameResources.placeCreationInfo.foundation));
    }

    public IEnumerator AddThingsToCreatePowerPlace(PlaceCreationInfo.ItemInfo[] items)
    {
        // Items go one after another: each request is yielded before the next starts, and every
        // item gets a fixed count of 10000000. characterId.text is parsed again for each item,
        // throwing FormatException midway if the field is not numeric.
        foreach (var item in items)
        {
            yield return AddItemToInventory(10000000, item.itemId, int.Parse(characterId.text));
        }
    }
    
    public IEnumerator AddItemToInventory(int count, string itemId, long charId)
    {
        var paramsRequest = new AddItem.Params { count = count, itemId = itemId };
        // The character id goes into the nested target here, while AddGold and AddExp take
        // characterId at the top level.
        paramsRequest.target.characterId = charId;

        var command = new AddItem(paramsRequest);
        yield return apiRequest.SendBackToReplyByEnumerator<AddItem.Reply>(command, reply =>
        {
            ShowToGui(command, reply);

            return;
        });
    }

    
    public void OnAddTimeEffect()
    {
        var pars = new AddTimeEffect.Params();
        // long.Parse throws on empty or non-numeric text, so nothing is sent; the effect gets the
        // fixed value "true" and a duration of 100.
        pars.target.characterId = long.Parse(effectCharId.text);
        pars.statValue.value = "true";
        pars.duration = 100;
        pars.statValue.stat = effectName.text;
        
        var command = new AddTimeEffect(pars);
        apiRequest.SendBackToReply<AddTimeEffect.Reply>(command, reply =>
        {
            ShowToGui(command, reply);

            return;
        });
    }

    public void OnRemoveEffect()
    {
        var pars = new RemoveEffect.Params();
        pars.target.characterId = long.Parse(effectCharId.text);
        // Uses the same two fields as OnAddTimeEffect, so unchanged input removes the effect just
        // added.
        pars.stat = effectName.text;

        var command = new RemoveEffect(pars);
        apiRequest.SendBackToReply<RemoveEffect.Reply>(command, reply =>
        {
            ShowToGui(command, reply);

            return;
        });
    }

    public void OnGetAllMessages()
    {


        // Only the Public channel is requested, sent as the enum member's name.
        var pars = new GetChatMessages.Params { channel = ChatMessageType.Public.ToString() };
        var command = new GetChatMessages(pars);
        apiRequest.SendBackToReply<GetChatMessages.Reply>(command, reply =>
        {
            ShowToGui(command, reply);

            return;
        });

    }

    public void AddGoldCommand()
    {
        // Both values go through int.Parse, so empty or non-numeric fields throw before the
        // command is built.
        var pars = new AddGold.Params { value = int.Parse(countGoldAdd.text), characterId = int.Parse(characterId.text) };
        var command = new AddGold(pars);

        apiRequest.SendBackToReply<AddGold.Reply>(command, reply =>
        {
            ShowToGui(command, reply);
            return;
        });
    }

    public void ClearCharInventoryCommand()
    {
        var pars = new ClearCharInventory.Params { characterId = int.Parse(characterId.text) };
        var command = new ClearCharInventory(pars);
        apiRequest.SendBackToReply<ClearCharInventory.Reply>(command, reply =>
        {
            ShowToGui(command, reply);

            return;
        });
    }

    public void AddItemCommand()
    {
        // The option text is the item id; with no options loaded, index 0 is out of range and this
        // throws.
        var pars = new AddItem.Params() { count = 1, itemId = dropdownList.options[dropdownList.value].text };
        pars.target.characterId = int.Parse(characterId.text);
        var command = new AddItem(pars);
        apiRequest.SendBackToReply<AddItem.Reply>(command, reply =>
        {
            ShowToGui(command, reply);

            return;
        });
    }

    public void AddExpCommand()
    {
        var pars = new AddExp.Params { value = int.Parse(countExp.text), characterId = int.Parse(characterId.text)};
        var command = new AddExp(pars);
        apiRequest.SendBackToReply<AddExp.Reply>(command, reply =>
        {
            ShowToGui(command, reply);
            return;
        });
    }

    public void OnHideThis()
    {
        hideThis.gameObject.SetActive(false);
    }

    public void AutorizationVasa1()
    {
        OnAutorizationFirstVersion("VasaPupkin", "<test-password>");
    }

    public void AutorizationVasa2()
    {
        OnAutorizationFirstVersion("VasaPupkin2", "<test-password>");
    }

    public void AutorizationNikki()
    {
        OnAutorizationFirstVersion("SampleUser", "<test-password-2>");

    }

    public void OnPressCharacter()
    {

        var pars = new GetSelf.Params { };
        var command = new GetSelf(pars);
        apiRequest.SendBackToReply<GetSelf.Reply>(command, reply =>
        {
            // Copies the active character id into the input field so the admin commands target
            // that character next.
            characterId.text = reply.activeCharacterId.ToString();
            ShowToGui(command, reply);
            return;
        });

    }

    public void OnSendCoord()
    {

        // Sends fixed coordinates; no input field is read.
        var pars = new SendCoord.Params { lat = 44.686645, lon = 37.782127 };
        var command = new SendCoord(pars);
        apiRequest.SendBackToReply<SendCoord.Reply>(command, reply =>
        {
            ShowToGui(command, reply);
            return;
        });

    }

    /// <summary>
    /// Public so other scripts can register any login and password directly; the button path reads
    /// them from the input fields.
    /// </summary>
    public void OnRegistration(string login, string password)
    {
        var pars = new Registration.Params() { login = login, password = password };
        var command = new Registration(pars);

        apiRequest.SendBackToReply<Registration.Reply>(command, reply =>
        {
            ShowToGui(command, reply);
            return;
        });

    }

    public void OnPressButtonRegistation()
    {
        OnRegistration(login.text, password.text);
    }

    public void OnAutorizationFirstVersion(string login, string password)
    {

        var pars = new Login.Params() { login = login, password = password };
        var command = new Login(pars);

        apiRequest.SendBackToReply<Login.Reply>(command, reply =>
        {
            // The token is written even when empty, so a failed login overwrites the stored one.
            sessionId.text = reply.token;
            GlobalApiValues.token = reply.token;
            // The websocket carries the token it connected with: dropped, it connects again with a new one.
            if (!string.IsNullOrEmpty(reply.token))
                Assets.NetworkApi.Scripts.WebSocket.WebSocketClient.ForceDisconnectWithoutReconnection();
            ShowToGui(command, reply);
            // Invoke looks the method up by name at run time, so renaming OnPressCharacter stops
            // this call without a compile error.
            Invoke("OnPressCharacter", 0.1f);
            return;
        });

    }

    public void UpdateItems()
    {
    }

    private void PrintLastError(string error)
    {
        Debug.Log(error);
        lastError.text = error;
    }

    void CheckIsProcess()
    {
        // Called from Update, so the indicator follows inProcess within one frame.
        if (apiRequest.inProcess)
        {
            inWork.gameObject.SetActive(true);
        }
        else
        {
            inWork.gameObject.SetActive(false);
        }
    }

    void ShowToGui(CommandApi command, BaseReply reply)
    {
        // Every reply, whatever its error code, overwrites lastError and the field dump.
        PrintLastError(command.GetErrorFromNumber(reply.error));
        DebugPrintReply(reply);
    }
    public void DebugPrintReply(BaseReply reply)
    {
        printFields.text = CommandApi.DebugGetStringsFieldsFromClass(reply, 0);
    }
    void Update()
    {
        CheckIsProcess();
    }
}
