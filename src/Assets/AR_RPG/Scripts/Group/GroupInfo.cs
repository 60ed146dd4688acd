/*
 * Group data as received from the server; ModalGroup reads requested to choose between join and
 * cancel, and list rows show owner name and participantCount.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.AR_RPG.Scripts.Group
{
    public class GroupInfo :BaseReply
    {
        public long groupId;
        public bool requested;
        public string fraction;
        public string name;
        public string description;
        public string iconUrl;
        public Participant owner;
        public int participantCount;
        public Participant[] participants;
        public Participant[] requests;
    }
}
