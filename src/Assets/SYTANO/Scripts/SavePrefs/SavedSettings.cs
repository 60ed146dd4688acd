/*
 * Holds the game's saved settings as static fields with default values. Field initializers run
 * first, then the static constructor calls the base SaveInPlayerPref Load(false). This happens on
 * first use of the class, before any field is read.
 */
using Assets.AR_RPG.Scripts.Network;
using Assets.NetworkApi.Scripts;

namespace Assets.AR_RPG.Scripts.SavePrefs
{
    public class SavedSettings : SaveInPlayerPref<SavedSettings>
    {
        public static bool isMusicOn = true;
        public static bool isSoundOn = true;
        public static string stringPassedLearningSteps = string.Empty;
        public static int deadCounter;
        public static float defaultZoom = 0.25f;

        public static bool isShowdAutoWindowAd;
        public static string mapUrl;
        public static bool isEnableArGround;
        public static bool isEnableGyroscope = true;
        public static bool isAlreadyShownWindowLimitOnArea;
        public static bool isAgreementAccepted;

        public enum IsAutorizationTo
        {
            None,
            DeviceId,
            MobileCenter
        }

        public static bool isPlayerRefusedAuthorizationGameCenter;

        public static int tutorialStepNumber = 2;
        /// <summary>
        /// Held as a plain int; the IsAutorizationTo enum above is not its declared type.
        /// </summary>
        public static int isAutorizationTo;

        static SavedSettings()
        {
            Load(false);
        }
    }
}
