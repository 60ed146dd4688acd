/*
 * Collects every chest and enemy under rootMap in the map scene and registers itself in
 * LabyrinthMain.labyrinthGround, which LabyrinthMain polls while waiting for the map to load.
 * Server updates are applied by matching ids against these lists. It can also unload its own scene
 * and report whether every chest is open.
 */
using System.Linq;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.Labyrinth.Scripts.Labyrinth.Objects;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LabyrinthGround : MonoBehaviour {

	public Transform rootMap;

	public Chest[] listChest{get;private set;}

	public Enemy[] listEnemy{ get; private set; }

	void Awake(){
		if (listChest == null)
			listChest = FindAllObjctsByType<Chest>();

		if (listEnemy == null)
			listEnemy = FindAllObjctsByType<Enemy>();
		
		LabyrinthMain.labyrinthGround = this;
	}

	/// <summary>
	/// Unity's GetComponentsInChildren without an argument skips inactive objects, so chests or
	/// enemies that are inactive at Awake are never listed.
	/// </summary>
	public T[] FindAllObjctsByType<T>()
	{
		return rootMap.GetComponentsInChildren<T>();
	}

	public void OnEventLabyrinthUpdate(ServerTypes.LabyrinthData reply)
	{
		if (reply != null) {
			if (reply.type == ServerTypes.LabyrinthUpdateType.chest) {
				if (reply.chests != null) {
					foreach (var replyChest in reply.chests) {
						if (replyChest != null) {
							// Chests are matched by dataChest.id; ids not found on this map are
							// ignored.
							var chestController = listChest.FirstOrDefault (x => x.dataChest.id == replyChest.id);
							if (chestController != null) {
								chestController.LockSet (replyChest.locked);
								chestController.CloseSet (replyChest.opened);
							}
						}
					}
				}
			} else if (reply.type == ServerTypes.LabyrinthUpdateType.monster) {
				if (reply.monsters != null) {
					foreach (var replyMonster in reply.monsters) {
						if (replyMonster != null) {
							// Monsters are matched by id; ids not present on this map are ignored.
							var enemyController = listEnemy.FirstOrDefault (x => x.dataMonster.id == replyMonster.id);
							if (enemyController != null) {
								enemyController.SetInfo (replyMonster);
							}
						}
					}
				}
			}
		}
	}

	public void UploadScene()
	{
		SceneManager.UnloadSceneAsync(gameObject.scene);
	}

	public bool IsCompliteChest()
	{
		// All returns true for an empty list, so a map with no chests counts as complete.
		return listChest.All(x => x.IsOpen());
	}
}
