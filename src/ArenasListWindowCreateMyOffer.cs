/*
 * A modal window for choosing how much gold to stake on a new arena offer. ShowWindow sets the
 * counter's range from the player's gold, resets the counter, then opens the window. While
 * enabled, the window listens for character updates and rebuilds that range on each one. Pressing
 * create hides the window and passes the chosen amount to OnCreateOffer.
 */
using System;
using Assets.AR_RPG.Scripts.Trade;
using Assets.AR_RPG.Scripts.UI.UpdateEvents;
using Assets.AR_RPG.Scripts.UI.Window;
using UnityEngine;
using UnityEngine.UI;

public class ArenasListWindowCreateMyOffer : ModalWindowBase, IListenerCharUpdate
{
    [Header("Window content")]
    public ButtonsIncDec buttonsIncDec;
    public Button buttonCreate;

    /// <summary>
    /// The caller assigns this before ShowWindow; it gets the counter value after the window has
    /// hidden.
    /// </summary>
    public Action<int> OnCreateOffer;

    public void ShowWindow()
    {
        UpdateInfo();

        // SetCount clamps to the range UpdateInfo has just set, so the window opens at the
        // minimum (arenaMinRate once the player's gold is known), not at zero.
        buttonsIncDec.SetCount(0);
        Show();
    }

    void UpdateInfo()
    {
        var charInfo = Assets.AR_RPG.Scripts.GlobalGameInfo.currentPlayerCharacterInfo;
        if (charInfo != null)
        {
            var gold = charInfo.stats.GetInt("gold");
            if (gold != null)
            {
                buttonsIncDec.SetMaxMin(Assets.AR_RPG.Scripts.GlobalValues.arenaMinRate, gold.Value);
                // Create is disabled when gold is below arenaMinRate. If the stats have no gold
                // value, the range and the button keep their previous state.
                SetInteractableButtonCreate(gold.Value >= Assets.AR_RPG.Scripts.GlobalValues.arenaMinRate);
            }
        }

        // Re-applies the current count so it is clamped into the new range. For example, a count
        // of 500 becomes 300 after gold drops to 300.
        buttonsIncDec.SetCount(buttonsIncDec.currentCounter);
    }

    void OnEnable()
    {
        UpdateStateHandler.AddListener(this);
    }

    void OnDisable()
    {
        UpdateStateHandler.RemoveListener(this);
    }

    void SetInteractableButtonCreate(bool interactable)
    {
        buttonCreate.interactable = interactable;
    }

    public void OnPressCreateOffer()
    {
        Hide();

        if (OnCreateOffer != null)
            OnCreateOffer.Invoke(buttonsIncDec.currentCounter);
    }

    #region INTERFACE IListenerCharUpdate

    public bool isUpdateStatToInit { get; private set; }

    public void OnCharUpdate(Int64 objectId, Assets.AR_RPG.Scripts.Utils.StatsUtils.StatsCollection stats)
    {
        UpdateInfo();
    }

    /// <summary>
    /// Player-character updates are ignored; only OnCharUpdate refreshes the range.
    /// </summary>
    public void OnPlayerCharUpdate(Int64 objectId, Assets.AR_RPG.Scripts.Utils.StatsUtils.StatsCollection stats)
    {
    }

    #endregion
}
