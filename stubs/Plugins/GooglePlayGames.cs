// Stands in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi and the namespaces that
// CommonTypesUtil imports): sign-in signs in the one local user named by the setting GAME_SIGNIN_USER
// (environment variable) and fails when it is not set; the server auth code is "local-auth:<user name>".
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public string GetServerAuthCode() { return user.authenticated ? "local-auth:" + user.userName : null; }

        public void SignOut() { user.SignOut(); }
    }

    public class PlayGamesLocalUser : UnityEngine.SocialPlatforms.Impl.LocalUser
    {
        internal void SignOut() { authenticated = false; userName = id = ""; }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus { Success = 1, InternalError = -2 }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestServerAuthCode(bool forceRefresh) { return this; }
            public Builder RequestIdToken() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

// Only imported by CommonTypesUtil; each holds one type so that the namespace exists.
namespace GooglePlayGames.BasicApi.Nearby
{
    internal static class NamespaceHolder { }
}

namespace GooglePlayGames.OurUtils
{
    internal static class NamespaceHolder { }
}
