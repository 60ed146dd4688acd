/*
 * Once the character is initialised, asks the Avatar to load its images from the server from three
 * parts: the current player's fraction name as text, then the literal "group" and "gerb".
 */
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Group
{
    public class GroupAvatarDownloader :AwakeAfterCharInitBase
    {
        [SerializeField]
        public UserData.Avatar avatar;

        protected override void InitSceneAwake()
        {
            avatar.SetImagesWithServer
                    (
                    new string[]
                    {
                    GlobalGameInfo.currentPlayerCharacterInfo.stats.GetEnum<GameEnums.Fraction>("fraction").ToString(),
                    "group",
                    "gerb"                    
                    }
                    );           

        }
    }
}
