/*
 * Init starts the local hook server, then the network activation listener, through the two
 * components assigned here.
 */
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.Tutorial
{
    public class TutorialController : AccessController<TutorialController>
    {
        public LocalHookServer localHookServer;
        public TutorialNetworkActivation tutorialNetworkActivation;

        public void Init()
        {
            localHookServer.Init();
            tutorialNetworkActivation.Init();
        }
    }
}
