// Stand-in for the Unity engine's Social API: a local platform whose sign-in succeeds only when the
// setting GAME_SIGNIN_USER (environment variable) names the local user.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The platform in use; a plug-in may put its own here.</summary>
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public class Local : ISocialPlatform
    {
        readonly Impl.LocalUser user = new Impl.LocalUser();
        public ILocalUser localUser { get { return user; } }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public string userName { get; protected set; } = "";
        public string id { get; protected set; } = "";
        public bool authenticated { get; protected set; }

        public void Authenticate(Action<bool> callback)
        {
            string name = Environment.GetEnvironmentVariable("GAME_SIGNIN_USER");
            authenticated = !string.IsNullOrEmpty(name);
            userName = id = authenticated ? name : "";
            callback?.Invoke(authenticated);
        }
    }
}
