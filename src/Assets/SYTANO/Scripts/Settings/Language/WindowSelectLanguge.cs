/*
 * Language-selection modal that sends the set-language message whenever it is closed and ignores
 * Show while it is already open.
 */
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.Settings.Language
{
    /// <summary>
    /// Класс контороллер вкладки select language
    /// </summary>
    public class WindowSelectLanguge : ModalWindowBase
    {
        public SendMesageSetLanguage sendMesageSetLanguage;

        public override void OnPressClose()
        {
            // The message is sent before the base close runs, on every close, whether or not the
            // language changed.
            sendMesageSetLanguage.Send();
            base.OnPressClose();
        }

        public override void Show()
        {
            if (IsShow()) return;
            base.Show();
        }
    }
}
