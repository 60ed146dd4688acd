using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ToggleSelect : MonoBehaviour
{
    public Toggle[] toggles;

    /// <summary>
    /// Returns the number shown on the first toggle that is on. If none is on, FirstOrDefault
    /// returns null and the next line throws. A non-numeric label throws FormatException.
    /// </summary>
    public int GetSelect()
    {
        Toggle toggle = toggles.FirstOrDefault(t => t.isOn);
        Text text = toggle.gameObject.GetComponentInChildren<Text>();
        return int.Parse(text.text);
    }

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
