/*
 * Shows the build version in the Text component on the same object and, after repeated presses,
 * opens a diagnostic window. Presses are counted across calls in currentCountPress. The window's
 * left button opens the about window; the right one hides it and starts a mail draft carrying the
 * push token. The info text is rebuilt on each opening from build asset fields and device and
 * application properties.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Assets.AR_RPG.Scripts.BuildInfo;
using Assets.AR_RPG.Scripts.Map3d.Windows;

namespace Assets.AR_RPG.Scripts.Settings
{
  public class VersionSettings : MonoBehaviour
  {
    #region Editor fields

    public BuildInfoAsset buildInfoAsset;
    public ModalQuestionWindow windowInfo;

    public AboutWindow aboutWindow;

    #endregion

    #region Other fields

    /// <summary>
    /// Number of presses needed to open the info window. With 3, the first two calls to ShowAllInfo
    /// only increment the counter.
    /// </summary>
    int countPress = 3;

    int currentCountPress = 0;
    Text text;
    bool isShowAllInfo;

    #endregion

    void Start()
    {
      text = GetComponent<Text>();
      text.text = GetVersion();
    }


    /// <summary>
    /// Android builds append the cloud build number to the version, so androidVersion 1.4 with
    /// build 52 gives v.1.4.52. Every other platform shows only the iOS version.
    /// </summary>
    string GetVersion()
    {
      if (Application.platform == RuntimePlatform.Android)
        return "v." + buildInfoAsset.androidVersion + "." + buildInfoAsset.cloudeBuildNumber;

      return "v." + buildInfoAsset.iOSVersion;
    }

    public void ShowAllInfo()
    {
      currentCountPress++;

      if (currentCountPress < countPress)
      {
        return;
      }

      // Resetting here means the next opening again needs the full count of presses.
      currentCountPress = 0;

      var devInfo = CreateInfoString();

      windowInfo.Show(devInfo, true);
      // The third label is empty, and only the left, right and close handlers are set below.
      windowInfo.SetTextButtons("About", "fbase token", string.Empty);

      windowInfo.OnPressLeft = () =>
      {
        aboutWindow.Show();
        windowInfo.Hide();
      };

      windowInfo.OnPressRight = () =>
      {
        windowInfo.Hide();

        OnGetPushId();
      };


      windowInfo.OnPressClose = () =>
      {
        windowInfo.Hide();
      };
    }

    public void OnGetPushId() {
      string email = "support@game.example";
      string subject = MyEscapeURL("Report");
      string body = MyEscapeURL(GlobalApiValues.tokenFirebasePush);
      Application.OpenURL("mailto:"+email+"?subject="+subject+"&body="+body);

    }
    string MyEscapeURL (string url)
    {
        return WWW.EscapeURL(url).Replace("+","%20");
    }


    string CreateInfoString()
    {
      var response = new StringBuilder();
      response.AppendLine(GetVersion());
      response.AppendLine("Date build: " + buildInfoAsset.dateBuild);

      response.AppendLine();

      response.AppendLine("Server: https://game.example/");


      response.AppendLine("Memory Mb: " + SystemInfo.systemMemorySize);
      response.AppendLine("Device-Model: " + SystemInfo.deviceModel);
      response.AppendLine("Device-Name: " + SystemInfo.deviceName);
      response.AppendLine("DeviceType: " + SystemInfo.deviceType);
      response.AppendLine("DeviceID: " + GlobalApiValues.device_id);
      response.AppendLine("OSVersion: " + SystemInfo.operatingSystem);
      response.AppendLine("Platform: " + Application.platform);
      response.AppendLine("Orientation: " + Screen.orientation);
      response.AppendLine("Version: " + Application.version);
      response.AppendLine("BundleIdentifier: " + Application.identifier);
      response.AppendLine("CompanyName: " + Application.companyName);
      response.AppendLine("UnityVersion: " + Application.unityVersion);
      response.AppendLine("SupportsGyroscope: " + SystemInfo.supportsGyroscope);
      response.AppendLine("SupportsLocationService: " + SystemInfo.supportsLocationService);
      response.AppendLine("SupportsVibration: " + SystemInfo.supportsVibration);
      response.AppendLine("GraphicsShaderLevel: " + SystemInfo.graphicsShaderLevel);
      response.AppendLine("Locale: " + Application.systemLanguage.ToString());
      response.AppendLine("IsDebug: " + Debug.isDebugBuild);

      return response.ToString();
    }
  }
}
