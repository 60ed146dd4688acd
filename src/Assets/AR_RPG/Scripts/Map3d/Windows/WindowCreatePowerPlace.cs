/*
 * Opens one modal window in one of two modes: creating a clot, with or without the flag passed to
 * CreateClotController.Show, or adding things to an existing clot by id. Each entry point shows
 * one controller, hides the other and then shows the window.
 */
using UnityEngine;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Map3d.Windows.CreatePowerPlace;
using Assets.AR_RPG.Scripts.Localization;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    public class WindowCreatePowerPlace : ModalWindowBase
    {
        public CreateClotController createClotController;
        public AddThingsToClotController addThingsToClotController;

        public void OnStartCreateClot()
        {         
            createClotController.Show(true);
            addThingsToClotController.Hide();
            Show();
        }

        public void OnStartCreateClotNoOffset()
        {
            createClotController.Show(false);
            addThingsToClotController.Hide();
            Show();
        }

        public void OnStartAddThingsToClot(long clotObjectId)
        {
            addThingsToClotController.Show(clotObjectId);
            createClotController.Hide();
            Show();
        }
    }
}
