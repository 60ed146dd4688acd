/*
 * Debug login panel. Each preset button fills the login and password fields with a fixed test
 * account, clicks the enter button through its onClick event, and then toggles the panel off.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugAuthorization : MonoBehaviour
{
    public InputField loginField;
    public InputField passwordField;

    public Button buttonEnter;


    public void OnPressPeta()
    {
        SetText("TestPlayer", "<password>");
    }

    public void OnPressPeta2()
    {
        SetText("TestPlayer2", "<password>");
    }

    public void OnPressPeta3()
    {
        SetText("TestPlayer3", "<password>");
    }

    void SetText(string login, string password)
    {
        loginField.text = login;
        passwordField.text = password;
        buttonEnter.onClick.Invoke();
        OnPressShowHide();
    }


    public void OnPressShowHide()
    {
        // Flips the panel's active state, so each call either hides it or shows it.
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
