/*
 * Shows a float in a Text field in its default string form.
 */
using UnityEngine;
using UnityEngine.UI;

public class Value : MonoBehaviour
{
    public Text text;

    public void UpdateValue(float value)
    {
        text.text = value.ToString();
    }
}
