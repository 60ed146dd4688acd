/*
 * Loads one of two ground scenes additively for a battle (the coliseum for arena battles, the
 * default ground for any other type) and, on destruction, removes whichever ground
 * ArenaSceneGround reports as active.
 */
using Assets.AR_RPG.Scripts.Utils.SceneLoaderScripts;
using UnityEngine;
using static Assets.NetworkApi.Scripts.Api.Events.Event.EventBattleInfo;

public class ArenaGroundScenaLoader : MonoBehaviour {
    public SelectSceneLoader defaultGround;
    public SelectSceneLoader coliseumGround;

    public void LoadGround(BattleType battleType)
    {
        if(battleType == BattleType.arena)
        {
            coliseumGround.OnLoadSceneAdditive();
        }
        else
        {
            defaultGround.OnLoadSceneAdditive();
        }
    }

    void OnDestroy() {
        if(ArenaSceneGround.activeGround != null)
        {
            ArenaSceneGround.activeGround.RemoveSceneGround();
        }
    }
}
