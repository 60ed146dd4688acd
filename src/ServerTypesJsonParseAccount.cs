/*
 * Account data from the server. AccountInfoEvent is a full snapshot of auths, cooldowns, slots and
 * tutorial state. AccountUpdateEvent is a delta whose auth entries each carry an add, remove or
 * update action.
 */
using System;
using Assets.NetworkApi.Scripts.Api.Commands;

public static partial class ServerTypes
{
    public class IAuth
    {
        public string authType;
        public long authId;
    }

    public enum TutorialState
    {
        /// <summary>
        /// notSet comes first, so it is the default when the key is absent.
        /// </summary>
        notSet,
        none,
        activated,
        completed
    }

    public class AccountInfoEvent
    {
        public long accountId;
        public long activeCharacterId;
        public int maxCount;
        public IAuth[] authList;
        public TutorialState tutorialState;
        public AccountCooldownInfo[] cooldowns; // remain time in total seconds
        public AccountSlotInfo[] slots;
        public DateTime nowTime = DateTime.Now;

        /// <summary>
        /// Lists each auth type after a fixed label, so two auths "a" and "b" give
        /// "AccountInfoEvent:a;b;". A null list gives just the label.
        /// </summary>
        public override string ToString()
        {
            string allAuth = "AccountInfoEvent:";
            if (authList != null)
                foreach (var a in authList)
                    allAuth += a.authType + ";";

            return allAuth;
        }
    }
    
    public class AuthInfoData
    {
        public string authType;
        public long authId;
    }

    public enum ChangeAction
    {
        add,
        remove,
        update,
    }

    public class AccountAuthChange
    {
        /// <summary>
        /// Says what to do with auth: add it, remove it or update it.
        /// </summary>
        public ChangeAction action;
        public AuthInfoData auth;
    }

    public class AccountUpdateEvent
    {
        public long accountId;
        public AccountCooldownInfo[] cooldowns;
        public AccountAuthChange[] authList;
    }

    public class AccountCooldownInfo
    {
        public string key;
        public int timeLeft;
        /// <summary>
        /// Holds the local time at which this object was created, next to timeLeft, unless the JSON
        /// sets it.
        /// </summary>
        public DateTime nowTime = DateTime.Now;
    }

    public class ItemCountInfo
    {
        public string itemId;
        public int count;
    }
}
