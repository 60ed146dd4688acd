using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Commands.Trade;
using Assets.NetworkApi.Scripts.Api.Commands.User;
using Assets.NetworkApi.Scripts.WebSocket;

namespace Assets.AR_RPG.Scripts.Trade
{
    //====================================================================================
    public class TradeNetwork : NetworkCommands
    {
    }
    //====================================================================================
}
