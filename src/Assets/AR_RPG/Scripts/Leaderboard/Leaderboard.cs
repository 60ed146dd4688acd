/*
 * Sends the leaderboard request for a given sort order and routes the reply: a success goes to the
 * controller for display, and an error opens the modal error window.
 */
using Assets.NetworkApi.Scripts.Api.Commands.Leaderboard;
using UnityEngine;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using static ServerTypes;

namespace Assets.AR_RPG.Scripts.Leaderboard
{
    public class Leaderboard : MonoBehaviour
    {
        public LeaderboardController controller;
        public ModalQuestionWindow modalWindow;
        public WaitIndicator waitIndicator;

        public void GetLeaders(string sort)
        {
            waitIndicator.Show();

            var commandParams = new GetLeaderboard.Params()
            {
                order = sort
            };

            var commandGetLeaderboard = new GetLeaderboard(commandParams);
            NetworkController.SendBackToReply(commandGetLeaderboard, (GetLeaderboard.Reply reply) =>
            {
                // The wait indicator is hidden before branching, so it goes away on both success
                // and error.
                waitIndicator.Hide();
                // A code of 0 means success; any other value is shown as an error whose close
                // button just hides the window.
                if(reply.code == 0)
                {
                    controller.ShowLeaders(reply);
                }
                else
                {
                    modalWindow.ShowReplyErrorWindow(reply);
                    modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                }
                
            });


        }
    }
}
