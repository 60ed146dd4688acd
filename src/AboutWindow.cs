/*
 * Shows or hides this window by switching its own GameObject active or inactive.
 */
using UnityEngine;

public class AboutWindow : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }
    
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
