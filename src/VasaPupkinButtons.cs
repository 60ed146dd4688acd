/*
 * Labels each child button of rootButtons with a numbered login and wires its click to register or
 * log in through connectToGame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class VasaPupkinButtons : MonoBehaviour
{
    public Transform rootButtons;
    public string name = "PetaPupkin";
    public ConnectToGame connectToGame;
    public bool isRegistration;


    void Start ()
	{
	
	    int i = 1;
	    rootButtons.Cast<Transform>().ForEach(t =>
	    {
	        var b = t.GetComponent<Button>();
	        var text = b.GetComponentInChildren<Text>();
            // The first child gets the bare name and later ones append their position, so a name
            // of X gives X, X2, X3.
            text.text = i == 1 ? name : name + i;
	        b.onClick.AddListener(() => { ButtonPress(text.text); });
            i++;

        });
	}

    private void ButtonPress(string login)
	{
	    if (isRegistration)
	    {
	        connectToGame.OnRegistration(login, "<test-password>");
	    }
	    else
	    {
	        connectToGame.OnAutorizationFirstVersion(login, "<test-password>");

        }
	}

	// Update is called once per frame
	void Update ()
	{
	    
	}
}
