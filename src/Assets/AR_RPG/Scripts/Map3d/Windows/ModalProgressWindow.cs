using UnityEngine;
using UnityEngine.UI;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Localization;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    /// <summary>
    /// Окно модального типа c полосой для отображением времени
    /// </summary>
    public class ModalProgressWindow : ModalQuestionWindow
    {
        public ProgressLine progressLine;
    }
}
