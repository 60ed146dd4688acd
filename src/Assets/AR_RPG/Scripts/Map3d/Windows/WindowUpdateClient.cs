/*
 * Routes each of the four buttons of the question dialog to its handler by index, passing every
 * handler through LanchAction.
 */
using Assets.AR_RPG.Scripts.UI.Window;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    public class WindowUpdateClient : ModalQuestionWindow
    {
        public override void OnPressButton(int index)
        {
            // Only indexes 0 to 3 match a case, so any other index does nothing.
            switch (index)
            {
                case 0: //Left button
                    LanchAction(OnPressLeft);
                    break;
                case 1: //Right button
                    LanchAction(OnPressRight);
                    break;
                case 2://Center button
                    LanchAction(OnPressCenter);
                    break;
                case 3://Close button
                    LanchAction(OnPressClose);
                    break;
            }
        }
    }
}
