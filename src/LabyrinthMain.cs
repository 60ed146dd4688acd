/*
 * Runs the labyrinth scene. Awake switches quality and rotation settings, subscribes to API
 * events, falls back to debug JSON when no labyrinth data exists, loads the map scene additively,
 * and waits up to 10 s for LabyrinthGround to register before filling the timer, chests and
 * enemies. Labyrinth updates refresh the key counter and pass on to the ground, and a closed
 * update returns to the list unless a gate opening is running. A character update whose
 * in_labyrinth stat is false leaves to the map scene. OnDestroy restores the settings,
 * unsubscribes and unloads the map scene.
 */
using System;
using System.Collections;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using Assets.AR_RPG.Scripts.Utils;
using Assets.Labyrinth.Scripts.Labyrinth;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Events;
using Assets.NetworkApi.Scripts.WebSocket;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LabyrinthMain : MonoBehaviour {

	/// <summary>
	/// Static because it is set from LabyrinthGround.Awake in the separately loaded map scene; it
	/// stays null until that happens.
	/// </summary>
	public static LabyrinthGround labyrinthGround;

	[SerializeField]
	private NetworkCommands networkCommands;

	[SerializeField]
	private LabyrinthPlayer labyrinthPlayer;

	[SerializeField]
	private LabyrinthTimer labyrinthTimer;

	[SerializeField]
	private LabyrinthImageKey gateCountKeyText;

	[SerializeField]
	private ModalQuestionWindow windowExitQuestion;

	[Header("Debug")]
	public TextAsset debugLabyrinthData;

	/// <summary>
	/// For example, level 3 gives "LabyrinthMap3".
	/// </summary>
	private const string sceneMapPrefix = "LabyrinthMap{0}";

	public WebSocketEvent webSocketEvent;

	/// <summary>
	/// While true, the closed update and the in_labyrinth check both skip their scene change; it is
	/// cleared when the window after opening the gate is closed.
	/// </summary>
	private bool isStartOpenGate = false;
	private bool isPlayerInLabyrinth = false;

	private void ConnectEvents()
	{
		UpdateObjectsFromApi.OnUpdateLabyrinthData += OnEventLabyrinthUpdate;
		UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo += OnUpdateCurrentPlayerCharInfo;
		labyrinthPlayer.OnStartOpenGate = OnStartOpenGate;
		labyrinthPlayer.OnCloseWindowAfterOpenGate = OnCloseWindowAfterOpenGate;
	}
		
	private void OnUpdateCurrentPlayerCharInfo(CharInfo charInfo)
	{
		// GetBool gives a nullable value; when the stat is absent, nothing happens.
		var isPlayerInLabyrinth = GlobalGameInfo.currentPlayerCharacterInfo.stats.GetBool ("in_labyrinth");
		if (isPlayerInLabyrinth != null) {
			this.isPlayerInLabyrinth = isPlayerInLabyrinth.Value;
			if(this.isStartOpenGate == false && this.isPlayerInLabyrinth == false){
				// Unsubscribing before loading stops later character updates from starting the
				// load again.
				UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo -= OnUpdateCurrentPlayerCharInfo;
				LoadScene.Load ("Map3dScene", false);
			}
		}
	}
	private void OnDisconnectEvents()
	{
		UpdateObjectsFromApi.OnUpdateLabyrinthData -= OnEventLabyrinthUpdate;
		UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo -= OnUpdateCurrentPlayerCharInfo;
	}

	private void OnCloseWindowAfterOpenGate()
	{
		isStartOpenGate = false;
		LoadScene.Load ("LabyrinthsList", false);
	}

	private void OnStartOpenGate()
	{	
		isStartOpenGate = true;	
		labyrinthTimer.StopTimer ();
	}

	private void UpdateKeyText()
	{
		if(gateCountKeyText == null)
			return;
		
		// Shows "1/1" only when the data says a gate key is held; missing data or a missing flag
		// shows "0/1".
		if (GlobalGameInfo.labyrinthData != null && GlobalGameInfo.labyrinthData.haveGateKey != null) {
			if (GlobalGameInfo.labyrinthData.haveGateKey.Value)
				gateCountKeyText.UpdateText ("1/1");
			else
				gateCountKeyText.UpdateText ("0/1");
		} else {
			gateCountKeyText.UpdateText ("0/1");
		} 
	}

	private void OnEventLabyrinthUpdate(ServerTypes.LabyrinthData labyrinthData)
	{
		// The key text is refreshed even for closed updates and for updates that arrive before the
		// map registers.
		UpdateKeyText ();
		if (labyrinthData != null && labyrinthData.type == ServerTypes.LabyrinthUpdateType.closed) {
			if(!isStartOpenGate)
				LoadScene.Load ("LabyrinthsList", false);
			return;
		}

		// Updates that arrive before the map scene registers its ground are dropped;
		// OnLabyrinthIsLoaded later fills everything from GlobalGameInfo.labyrinthData.
		if (labyrinthGround != null && labyrinthData != null)
			labyrinthGround.OnEventLabyrinthUpdate(labyrinthData);
	}

	void OnDestroy()
	{
		SwitchQualitySettings.SwitchToMap();
		SwitchAutoRotation.SwitchToMap();
		OnDisconnectEvents ();
		if (labyrinthGround != null)
			labyrinthGround.UploadScene ();

		WebSocketClient.RemoveEventListener (webSocketEvent);
	}

	internal static void StartLabyrinthScene()
	{
		if (GlobalGameInfo.labyrinthData != null) {
			LoadScene.Load ("Labyrinth", false);
		}
	}

	public void OnExit()
	{
		windowExitQuestion.Show (Assets.AR_RPG.Scripts.Localization.Localization.GetCommon ("question_labyrinth_exit"), false);
		windowExitQuestion.SetTextButtons (string.Empty, string.Empty, Assets.AR_RPG.Scripts.Localization.Localization.GetCommon ("exit"));
		windowExitQuestion.OnPressCenter = () => {
			windowExitQuestion.Hide();
			// The reply is ignored; this handler makes no scene change itself.
			networkCommands.OnLabyrinthExit((reply) => {

			});
		};
		windowExitQuestion.OnPressClose = () => {
			windowExitQuestion.Hide();
		};
	}

	void Awake()
	{
		SwitchQualitySettings.SwitchToLabyrinth();
		SwitchAutoRotation.SwitchToLabyrinth();
		ConnectEvents ();
		if (GlobalGameInfo.labyrinthData == null) {
			// The debug data is stamped with the current time in dateTimeSet.
			var data = JsonMapper.ToObject<ServerTypes.LabyrinthData> (debugLabyrinthData.text);
			data.dateTimeSet = DateTime.Now;
			GlobalGameInfo.labyrinthData = data;
		}
		if (GlobalGameInfo.labyrinthData != null) {
			LoadMap ();
			// The callback runs whether the wait ended because the ground registered or because
			// the 10 s ran out, so it checks which one happened.
			StartCoroutine (WaitLoadMap (10f, () => {
				if (labyrinthGround != null){
					Debug.Log("labyrinthGround != null");
					OnLabyrinthIsLoaded ();
				}
				else
					OnLabyrinthError ("Error load map");
			}));
		}
		UpdateKeyText ();
	}

	private IEnumerator WaitLoadMap(float maxWaitTime, Action OnEnd)
	{
		while (labyrinthGround == null && maxWaitTime > 0) {
			// Counts down by frame time, so the limit is about 10 s of real time however many
			// frames pass.
			maxWaitTime -= Time.deltaTime;
			yield return null;
		}

		if (OnEnd != null)
			OnEnd ();
	}

	private void OnLabyrinthError(string error)
	{

	}

	private void OnLabyrinthIsLoaded()
	{
		labyrinthTimer.SetTimerInfo (GlobalGameInfo.labyrinthData);
		UpdateChestsInfo ();
		UpdateEnemyInfo ();
	}

	private void UpdateEnemyInfo()
	{
		// Enemies and monsters are paired by index. With 5 enemies and 3 monsters, enemies 0–2 get
		// data and enemies 3 and 4 are hidden.
		if (labyrinthGround.listEnemy != null && labyrinthGround.listEnemy.Length > 0) {
			for (int i = 0; i < labyrinthGround.listEnemy.Length; i++) {
				var enemy = labyrinthGround.listEnemy [i];
				if (GlobalGameInfo.labyrinthData != null
					&& GlobalGameInfo.labyrinthData.monsters != null
					&& GlobalGameInfo.labyrinthData.monsters.Length > i) {
					enemy.SetInfo (GlobalGameInfo.labyrinthData.monsters [i]);
				} else {
					enemy.Hide ();
				}
			}
		}
	}

	private void UpdateChestsInfo()
	{
		// Chests pair with the data by index in the same way, and any extra chests are hidden.
		if (labyrinthGround.listChest != null && labyrinthGround.listChest.Length > 0) {
			for (int i = 0; i < labyrinthGround.listChest.Length; i++) {
				var chest = labyrinthGround.listChest [i];
				if (GlobalGameInfo.labyrinthData != null
					&& GlobalGameInfo.labyrinthData.chests != null
					&& GlobalGameInfo.labyrinthData.chests.Length > i) {
					chest.SetInfo (GlobalGameInfo.labyrinthData.chests [i]);
				} else {
					chest.Hide ();
				}
			}
		}
	} 

	private void LoadMap()
	{
		var sceneMapName = string.Format (sceneMapPrefix, GlobalGameInfo.labyrinthData.level);
		// Additive loading keeps this controller's scene alive beside the map, which OnDestroy
		// later unloads through the ground.
		SceneManager.LoadScene(sceneMapName, LoadSceneMode.Additive);
	}

	// Use this for initialization
	private void Start ()
	{
		if (GlobalGameInfo.currentPlayerCharacterInfo != null)
		{
			labyrinthPlayer.CreateModelByCharInfo(GlobalGameInfo.currentPlayerCharacterInfo);
		}

		StartCoroutine (RunBattleIfNeed ());
	}

	private IEnumerator RunBattleIfNeed()
	{
		// Waits half a second after Start before calling EndFrize on the BattleController
		// instance.
		yield return new WaitForSeconds (0.5f);
		AccessController<BattleController>.instance.EndFrize ();
	}
}
