/*
 * Paged group list reply: page count, total element count across pages, and the elements of this
 * page.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.AR_RPG.Scripts.Group
{
    public class ListGroupInfo : BaseReply
    {
        public int totalPages;
        public int totalElements;
        public GroupInfo[] elements;
    }
}
