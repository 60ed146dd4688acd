/*
 * Scene action for the 3D map scene that tears down markers and map tiles when the scene is
 * disabled and rebuilds them when it is enabled.
 */
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.NewMap;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.SceneDispatcher
{
    /// <summary>
    /// Class for upload and download Map3dScene.
    /// </summary>
    public class Map3dUploadScene : IUploadSceneAction
    {
        public MarkersUpdater markerUpdater;
        public SendStatusPlayer sendStatusPlayer;
        public UnfrozenEvents unfrozenEvents;
        public MapComponent mapComponent;
        
        public MapMarkers mapMarkers;
        public override void OnDisableScene()
        {
            // Markers are destroyed before the GameObject is deactivated, and the map tiles are
            // cleared after it.
            markerUpdater.DestroyAllObjects();
            base.OnDisableScene();
            
            mapComponent.ClearTiles(true);
            mapComponent.centerMapTileX = -1;
            mapComponent.centerMapTileY = -1;
        }

        public override void OnEnableScene()
        {
            // Rebuilds the scene's state in order: player status, markers, unfrozen WebSocket
            // events, then map tasks. The GameObject is activated only as the last step.
            sendStatusPlayer.Send();
            markerUpdater.RemakeObjects();
            unfrozenEvents.UnFrozen();
            
            mapComponent.ReloadAllTasks();
            
            base.OnEnableScene();
        }
    }
}
