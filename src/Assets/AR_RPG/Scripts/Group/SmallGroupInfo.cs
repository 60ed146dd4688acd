/*
 * Serializable reply carrying a group's id, name, description and icon URL.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;
using System;

namespace Assets.AR_RPG.Scripts.Group
{
    [Serializable]
    public class SmallGroupInfo : BaseReply
    {
        public long groupId;
        public string name;
        public string description;
        public string iconUrl;
    }
}
