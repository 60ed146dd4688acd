// Stands in for the iOS Game Center identity bridge (GKLocalPlayer's generateIdentityVerificationSignature,
// reached through a small native plug-in): for the local player signed in through Unity's Social API (the one
// named by GAME_SIGNIN_USER) it hands over the public key URL, signature, salt and timestamp that the game
// sends to its server with auth.attach / auth.game_center; it fails while no player is signed in.
using System;
using System.Text;

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public static class GameCenterSignature
    {
        public const string publicKeyUrl = "https://static.gc.apple.com/public-key/gc-prod-4.cer";

        /// <summary>onSucceeded(publicKeyUrl, signature, salt, timestamp): signature and salt in base64,
        /// timestamp in milliseconds since 1970.</summary>
        public static void Generate(Action<string, string, string, long> onSucceeded, Action<string> onFailed)
        {
            var user = Social.localUser;
            if (!user.authenticated)
            {
                if (onFailed != null) onFailed("The local player is not authenticated");
                return;
            }
            string salt = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            string signature = Convert.ToBase64String(Encoding.UTF8.GetBytes(user.id + ":" + Application.identifier + ":" + salt));
            if (onSucceeded != null) onSucceeded(publicKeyUrl, signature, salt, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        }
    }
}
