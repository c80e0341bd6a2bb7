/*
 * Opens one in-app web view for a given URL with margins (0, 120, 0, 0), and lets callers navigate
 * it back or destroy it. The last instance to run Start is exposed as inst.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class WebView : MonoBehaviour
{
    public static WebView inst;
    WebViewObject webViewObject;

    public string URL_glientCenter;
    public string URL_krHelp;
    public string URL_jpHelp;
    public string URL_enHelp;
    public string URL_chHelp;
    public string URL_twHelp;


    private void Start()
    {

        inst = this;
    }

    public void onGoBack()
    {
        if (webViewObject != null)
            if (webViewObject.CanGoBack())
                webViewObject.GoBack();

    }

    public void OnDestroyWatchingWeb()
    {
        if (webViewObject != null)
            Destroy(webViewObject.gameObject);
    }

    public void WatchWebView(string _strURL)
    {
        // A view is created only when none exists; while one is open, further calls are ignored.
        if (webViewObject == null) {
            webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
            webViewObject.Init(null, false, string.Empty, null, null, false);
            webViewObject.LoadURL(_strURL);
            webViewObject.SetVisibility(true);
            webViewObject.SetMargins(0, 120, 0, 0);
        }
    }
}
