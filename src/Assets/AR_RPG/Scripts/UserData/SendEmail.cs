/*
 * Opens a feedback email. It logs an analytics event, then builds a body of account ids and device
 * and build details followed by a localized line. It escapes the subject and body and hands a
 * mailto URL to the platform.
 */
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Utils;
using System;
using System.Text;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.UserData
{
    public class SendEmail : MonoBehaviour
    {
        public void OnSendEmail()
        {
            // Logged before the mail client opens, so it counts attempts, not sent messages.
            UnityAnalytics.SendStringEvent("start_send_feedback");

            string email = "support@game-studio.example";
            string subject = MyEscapeURL("Report");
            string body = MyEscapeURL(GetInfo());
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        }

        string MyEscapeURL(string url)
        {
            // Turns EscapeURL's plus signs back into %20 so spaces show as spaces in the message.
            return WWW.EscapeURL(url).Replace("+", "%20");
        }

        private string GetInfo()
        {
            StringBuilder sb = new StringBuilder();
            // Any exception drops the remaining lines but keeps those already appended.
            try
            {
                // A header line and a blank line come first, then ids, build data and device data
                // in groups separated by blank lines.
                sb.AppendLine("Системная информация:");
                sb.AppendLine(string.Empty);
                sb.AppendLine("Character id: " + GlobalGameInfo.accountInfo.activeCharacterId);
                sb.AppendLine("Account id: " + GlobalGameInfo.accountInfo.accountId);
                sb.AppendLine(string.Empty);
                sb.AppendLine("Version: " + Application.version);
                sb.AppendLine("BundleIdentifier: " + Application.identifier);
                sb.AppendLine("OSVersion: " + SystemInfo.operatingSystem);
                sb.AppendLine("Platform: " + Application.platform);
                sb.AppendLine(string.Empty);
                sb.AppendLine("Device-Model: " + SystemInfo.deviceModel);
                sb.AppendLine("DeviceType: " + SystemInfo.deviceType);
                sb.AppendLine("Memory Mb: " + SystemInfo.systemMemorySize);
                sb.AppendLine("SupportsGyroscope: " + SystemInfo.supportsGyroscope);
                sb.AppendLine("SupportsLocationService: " + SystemInfo.supportsLocationService);
                sb.AppendLine("SupportsVibration: " + SystemInfo.supportsVibration);
                sb.AppendLine("GraphicsShaderLevel: " + SystemInfo.graphicsShaderLevel);
                sb.AppendLine("Locale: " + Application.systemLanguage);
                sb.AppendLine("IsDebug: " + Debug.isDebugBuild);

                sb.AppendLine(string.Empty);
            }
            catch (Exception) { }
            // Always appended after the details, because it sits outside the try.
            sb.AppendLine(Localization.Localization.GetCommon("you_message"));
            return sb.ToString();
        }
    }
}
