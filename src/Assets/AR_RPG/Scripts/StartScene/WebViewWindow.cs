/*
 * Shows a web page in a native WebViewObject overlay placed over contentArea. StartShowWebPage
 * logs the URL and runs a coroutine that activates root and calls InitWebview. InitWebview creates
 * the overlay once, and on every call places it again and makes it visible. Values starting with
 * "http" load directly. Other values are paths in StreamingAssets: the page and its matching .jpg
 * are copied to persistent storage, and the page is loaded from there as a file URL. OnPressClose
 * hides the overlay and the root.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.StartScene
{
    public class WebViewWindow:MonoBehaviour
{
    public RectTransform contentArea;
    public Camera cameraGui;
    public Transform root;
    /// <summary>
    /// Created lazily on first show and reused afterwards.
    /// </summary>
    private WebViewObject webViewObject;

    public void StartShowWebPage(string url)
    {
        Debug.Log(url);
        StartCoroutine(StartShowPage(url));
    }

    private void InitWebview()
    {
        if (webViewObject == null)
        {
            webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
            // The callbacks only log the script message, an error, or a load; the load callback
            // also makes the page report its user agent back through the message callback.
            webViewObject.Init((msg) => {
                    Debug.Log(string.Format("CallFromJS[{0}]", msg));
                },
                false,
                "",
                (msg) =>
                {
                    Debug.Log(string.Format("CallOnError[{0}]", msg));
                },
                (msg) =>
                {
                    Debug.Log(string.Format("CallOnLoaded[{0}]", msg));

                    // NOTE: the following js definition is required only for UIWebView; if
                    // enabledWKWebView is true and Unity set webView.enableWKWebView is true and
                    // the platform is iOS, the following is unnecessary.
                    webViewObject.EvaluateJS("Unity.call('ua=' + navigator.userAgent)");
                },
                true);
        }
        // Margins are worked out again on every show, so the overlay follows any layout change in
        // contentArea.
        SetPositionWebView();
        webViewObject.SetVisibility(true);
    }

    
    private void SetPositionWebView()
    {
        // Top-left and bottom-right corners of the content rect, in world space.
        var topLeft = contentArea.TransformPoint(new Vector3(contentArea.rect.xMin, contentArea.rect.yMax));
        var screenHeigth = Screen.height;

        var bottomRight = contentArea.TransformPoint(new Vector3(contentArea.rect.xMax, contentArea.rect.yMin));
        var screenWidth = Screen.width;

        // With a GUI camera the corners become screen pixels; without one, the world points are
        // used as screen points, as on a Screen Space Overlay canvas.
        if (cameraGui != null)
        {
            topLeft = cameraGui.WorldToScreenPoint(topLeft);
            bottomRight = cameraGui.WorldToScreenPoint(bottomRight);
        }


        int leftMargin = (int) topLeft.x;
        // Screen y starts at the bottom while margins are measured from the edges; for example, a
        // height of 1920 and a top-left y of 1700 give a top margin of 220.
        int topMargin = (int) (screenHeigth-topLeft.y);
        int rightMargin = (int)(screenWidth-bottomRight.x);
        int bottomMargin = (int) bottomRight.y;

        webViewObject.SetMargins(leftMargin, topMargin,  rightMargin,bottomMargin);
    }
    IEnumerator StartShowPage(string url)
    {
        root.gameObject.SetActive(true);
        InitWebview();
        // The "http" prefix also matches "https" addresses; spaces are encoded as %20.
        if (url.StartsWith("http"))
        {
            webViewObject.LoadURL(url.Replace(" ", "%20"));
        }
        else
        {
            var exts = new string[]{
                ".jpg", ".html"
            };
            foreach (var ext in exts)
            {
                // Example: "docs/terms.html" first copies "docs/terms.jpg", then copies and loads
                // "docs/terms.html", so the image is in place before the page opens.
                var urlNew = url.Replace(".html", ext);
                var src = Path.Combine(Application.streamingAssetsPath, urlNew);
                var dst = Path.Combine(Application.persistentDataPath, urlNew);
                byte[] result = null;
                if (src.Contains("://"))
                {  // for Android
                    var www = new WWW(src);
                    yield return www;
                    result = www.bytes;
                }
                else
                {
                    result = File.ReadAllBytes(src);
                }
                File.WriteAllBytes(dst, result);
                if (ext == ".html")
                {
                    webViewObject.LoadURL("file://" + dst.Replace(" ", "%20"));
                    break;
                }
            }
        }

        yield break;
    }
    void OnGUI()
    {
    }

    public void OnPressClose()
    {
        // Closing only acts once the overlay exists; before the first show it does nothing.
        if (webViewObject != null)
        {
            webViewObject.SetVisibility(false);
            root.gameObject.SetActive(false);
        }
    }
}
}
