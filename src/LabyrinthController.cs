/*
 * Tracks whether the player's character is in a labyrinth and opens the labyrinth scene when
 * needed. Init registers the instance and subscribes to scene-load, labyrinth-update and
 * character-update events, so it has to run before those events fire. The labyrinth data lives in
 * GlobalGameInfo.labyrinthData: a character update sets it and starts the scene, a closed update
 * clears it, and loading the map scene re-checks the character. A player position can also be
 * stored and read back across scenes.
 */
using UnityEngine;
using Assets.AR_RPG.Scripts;
using static ServerTypes;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.NetworkApi.Scripts.Api;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.NetworkApi.Scripts.Api.Commands;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Network;
using Assets.NetworkApi.Scripts.Api.Commands.Game;

public class LabyrinthController : AccessController<LabyrinthController>
{

    bool isStartLoadingSceneLabyrinth = false;

    PositionCharacter playerPosition = null;

    [Header("Debug"), SerializeField]
    public TextAsset debugJsonLabyrinthData;

    public void Init()
    {
        instance = this;
        LoadScene.OnSceneLoaded += LoadSceneOnOnSceneLoaded;
        UpdateObjectsFromApi.OnUpdateLabyrinthData += OnEventLabyrinthUpdate;
        UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo += OnUpdateCurrentPlayerCharInfo; ;
    }

    /// <summary>
    /// When the map scene loads outside a labyrinth, the last character info goes through the
    /// normal update again, so a labyrinth assigned in the meantime is picked up.
    /// </summary>
    void LoadSceneOnOnSceneLoaded(UnityEngine.SceneManagement.Scene scene)
    {
        if (IsInLabyrinth() == false && scene.name == "Map3dScene")
        {
            OnUpdateCurrentPlayerCharInfo(GlobalGameInfo.currentPlayerCharacterInfo);
        }

    }
    private void Start()
    {

    }

    public bool IsInLabyrinth()
    {
        return !(GlobalGameInfo.labyrinthData == null);
    }

    void DebugSendLabyrinthData(CharInfo charInfo)
    {
        LabyrinthData labyrinthData = LitJson.JsonMapper.ToObject<LabyrinthData>(debugJsonLabyrinthData.text);
        StartLoadLabyrinth(labyrinthData);
    }

    /// <summary>
    /// Acts only when the character reports a labyrinth and none is stored yet, so repeated updates
    /// don't restart the scene; charInfo must not be null.
    /// </summary>
    void OnUpdateCurrentPlayerCharInfo(CharInfo charInfo)
    {
        if (charInfo.labyrinth != null && GlobalGameInfo.labyrinthData == null)
        {
            GlobalGameInfo.labyrinthData = charInfo.labyrinth;
            StartLoadLabyrinth(GlobalGameInfo.labyrinthData);
        }
    }

    /// <summary>
    /// The created check reads the type from the stored GlobalGameInfo.labyrinthData, which must
    /// already be set. For any other type, a closed flag in the argument clears the saved position
    /// and both stored labyrinth references.
    /// </summary>
    void OnEventLabyrinthUpdate(LabyrinthData labyrinthData)
    {
        if (GlobalGameInfo.labyrinthData.type == ServerTypes.LabyrinthUpdateType.created)
        {
            StartLoadLabyrinth(GlobalGameInfo.labyrinthData);
        }
        else
        {
            if (labyrinthData.closed != null && labyrinthData.closed.Value == true)
            {
                playerPosition = null;
                GlobalGameInfo.labyrinthData = null;
                if (GlobalGameInfo.currentPlayerCharacterInfo != null)
                {
                    GlobalGameInfo.currentPlayerCharacterInfo.labyrinth = null;
                }

            }
        }
    }

    
    void StartLoadLabyrinth(LabyrinthData data)
    {
        LabyrinthMain.StartLabyrinthScene();
    }

    public void ReturnToLabiryth()
    {
        if (GlobalGameInfo.labyrinthData != null)
        {
            StartLoadLabyrinth(GlobalGameInfo.labyrinthData);
        }

    }

    public PositionCharacter GetSavedPlayerPositon()
    {
        return playerPosition;
    }

    public void SavePositionPlayer(PositionCharacter playerPosition)
    {
        this.playerPosition = playerPosition;
    }


}
