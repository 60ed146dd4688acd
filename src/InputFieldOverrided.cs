/*
 * Input field that moves a chosen object up by the keyboard's height when tapped and back down
 * when editing ends. A tap starts a half-second wait, then reads the keyboard height from the
 * Android view and shifts the object. The shifted flag keeps repeat taps from moving it twice.
 * OnEnd, hooked to onEndEdit, cancels a pending wait and undoes a shift only if one happened.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InputFieldOverrided : InputField, IPointerClickHandler
{
    public Transform movedObject;
    /// <summary>
    /// Height used by the last shift, kept so that OnEnd subtracts exactly the same amount.
    /// </summary>
    private int sizeKeyboard;
    private Coroutine slideRoutine;
    private bool shifted;
    protected override void Awake()
    {
        onEndEdit.AddListener((string s) => { OnEnd(); });
        base.Awake();
    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (shifted) return;
        if (slideRoutine != null) StopCoroutine(slideRoutine);
        slideRoutine = StartCoroutine(SlideKeyboard());
    }

    IEnumerator SlideKeyboard()
    {
        yield return new WaitForSeconds(0.5f);
        slideRoutine = null;
        sizeKeyboard = GetKeyboardSize();
        if (movedObject)
        {
            movedObject.transform.localPosition = new Vector2(movedObject.transform.localPosition.x, movedObject.transform.localPosition.y + sizeKeyboard);
            shifted = true;
        }
    }

    public void OnEnd()
    {
        if (slideRoutine != null)
        {
            StopCoroutine(slideRoutine);
            slideRoutine = null;
        }
        if (movedObject && shifted)
        {
            movedObject.transform.localPosition = new Vector2(movedObject.transform.localPosition.x, movedObject.transform.localPosition.y - sizeKeyboard);
        }
        shifted = false;
    }

    public int GetKeyboardSize()
    {
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject unityView = unityActivity.Get<AndroidJavaObject>("mUnityPlayer").Call<AndroidJavaObject>("getView");
            using (AndroidJavaObject rect = new AndroidJavaObject("android.graphics.Rect"))
            {
                unityView.Call("getWindowVisibleDisplayFrame", rect);
                // Keyboard height is the screen height minus the visible frame height, e.g. 1920
                // minus 1100 gives 820 pixels.
                return Screen.height - rect.Call<int>("height");
            }
        }
    }
}
