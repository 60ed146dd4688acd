/*
 * Logs a message whenever UpdateObjectsFromApi raises OnAccountUpdate, subscribing in Start and
 * unsubscribing in OnDestroy.
 */
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using static ServerTypes;
using UnityEngine;

public class AuthTest : MonoBehaviour
{
	private void Start()
	{
	    UpdateObjectsFromApi.OnAccountUpdate += OnAccountUpdate;
	}

	private void OnDestroy()
	{
		UpdateObjectsFromApi.OnAccountUpdate -= OnAccountUpdate;
	}

	private void OnAccountUpdate(AccountInfoEvent obj)
	{
		Debug.Log("OnAccountUpdate");
	}
}
