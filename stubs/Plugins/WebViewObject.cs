// Stands in for the native web view plug-in (gree-style WebViewObject): it keeps the page address, margins
// and visibility for the Player to show, and reports each LoadURL as loaded; scripts are not run.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    Action<string> onLoaded;

    public string Url { get; private set; }
    public bool Visible { get; private set; }

    public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null, Action<string> ld = null, bool enableWKWebView = false)
    {
        onLoaded = ld;
    }

    public void LoadURL(string url)
    {
        Url = url;
        if (onLoaded != null) onLoaded(url);
    }

    public void EvaluateJS(string js) { }

    public void SetMargins(int left, int top, int right, int bottom) { }

    public void SetVisibility(bool visibility) { Visible = visibility; }
}
