/*
 * Waits for the player's ShopBuyItem command, answers it locally with an empty ShopBuyItem.Reply,
 * and ends the step. From entry until that command arrives, the step is the LocalHookServer
 * listener for outgoing commands.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
    using Assets.AR_RPG.Scripts.Utils;
    using Assets.NetworkApi.Scripts.Api.Commands.Shop;
    using UnityEngine;

    public class TSWaitByItemInShop : TutorialStepBase, LocalHookServer.IHookCommand
    {
        private string nameMethod;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            ShopBuyItem request = new ShopBuyItem();
            // An incoming method name matches when it is a substring of this prefix.
            nameMethod = request.GetUrlPrefixPublic();

            AccessController<LocalHookServer>.instance.HookCommandToServerListener = this;
        }

        public bool OnHookCommandToServer(long id, string nameMethod, string json)
        {
            Debug.Log(nameMethod + " - " + this.nameMethod);
            if (this.nameMethod.Contains(nameMethod))
            {
                AccessController<LocalHookServer>.instance.SendReply(id, new ShopBuyItem.Reply());
                // Unregistered before ExitStep so that no later command is routed here.
                AccessController<LocalHookServer>.instance.HookCommandToServerListener = null;
                ExitStep();
                // False on a match, whose reply is sent above, and true otherwise, so any other
                // command gets the empty local result.
                return false;
            }
            return true;
        }
    }
}
