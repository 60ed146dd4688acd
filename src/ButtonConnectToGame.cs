/*
 * A list entry that stores a game id and login, shows the login in its Text, and passes itself to
 * OnPressButton when clicked. CreateButton instantiates the prefab and fills it; the click
 * listener is added in Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ButtonConnectToGame : MonoBehaviour
{

    public Action<ButtonConnectToGame> OnPressButton;

    public Button button;
    public Text textLogin;

    public int gameId;
    public string login;

    public static ButtonConnectToGame CreateButton(Transform prefab, int gameId, string login)
    {
        var instans = Instantiate(prefab);
        var buttoncon = instans.GetComponent<ButtonConnectToGame>();
        buttoncon.SetButtonInfo(gameId, login);

        return buttoncon;
    }
    public void SetButtonInfo(int gameId, string login)
    {
        this.gameId = gameId;
        this.login = login;
        UpdateText(login);
    }

    private void UpdateText(string text)
    {
        textLogin.text = text;
    }


    void Start()
    {
        Button btn = GetComponent<Button>();
        // With no Button on this object, no listener is added and OnPressButton never fires.
        if (btn)
        {
            btn.onClick.AddListener(OnPress);
        }
    }

    private void OnPress()
    {
        if (OnPressButton != null)
        {
            OnPressButton(this);
        }
    }

    void Update()
    {

    }
}
