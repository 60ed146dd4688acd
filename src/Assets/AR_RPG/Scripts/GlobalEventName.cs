/*
 * String names for game events, such as starting the game, buying or creating an item and tutorial
 * steps, and for the parameters that go with them.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts
{
    public class GlobalEventName : MonoBehaviour
    {
        /// <summary>
        /// Static fields, not constants, so any code can reassign them at run time. Callers depend
        /// on the string values, so editing one changes the key they use without any compile error.
        /// </summary>
        public static string eStartGame = "start_game";// start game
        public static string eCreateCharacter = "create_character";//created char
        public static string eLoadScene = "load_scene";// open this scene
        public static string eBuyItem = "buy_item";// buy item
        public static string eCreateItem = "create_item";// create item from recehpt
        public static string eResetLearn = "reset_learn";// reset
        public static string eSendReport = "send_report";//error
        public static string eActivateQuest = "activate_quest";// started  each quest
        public static string eTakeQuestAward = "take_quest_award";//taken quest award
        public static string eSession = "session";
        public static string eTutorialEnd = "tutotrial_end";
        public static string eTutorialStep = "tutotrial_step";

        /// <summary>
        /// Parameter names carrying the character's name, gender and fraction.
        /// </summary>
        public static string pCharacterName = "character_name";
        public static string pCharacterGender = "character_gender";
        public static string pCharacterFraction = "character_fraction";

        public static string pSceneName = "scene_name";

        public static string pItemId = "id";
        public static string pItemName = "id";
        public static string pItemCost = "cost";
        public static string pItemType = "type";

        public static string pVersionProduct = "version";
        public static string pTime = "time";

        public static string pTutorialIndexStep = "tutorialIndexStep";
    }
}
