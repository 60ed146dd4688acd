/*
 * A ScriptableObject asset that holds an array of labyrinth objects.
 */
using Assets.Labyrinth.Scripts.Labyrinth.Objects;
using UnityEngine;
using UnityEngine.UI;

public class LabyrinthObjectsCollection : ScriptableObject {

	public LabyrinthObject[] labyrinthObjects;
}
