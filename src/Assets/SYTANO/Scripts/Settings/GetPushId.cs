/*
 * Opens a mail draft to support with subject Report and the Firebase push token as the body.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Settings
{
    public class GetPushId : MonoBehaviour
    {
        public void OnGetPushId()
        {
            var pushId = GlobalApiValues.tokenFirebasePush;
            var email = "support@game.example";
            var subject = MyEscapeURL("Report");
            var body = MyEscapeURL(pushId);
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        }

        string MyEscapeURL (string url)
        {
            // EscapeURL encodes spaces as plus signs; replacing them with %20 keeps spaces intact
            // in the mailto link.
            return WWW.EscapeURL(url).Replace("+","%20");
        }
    }
}
