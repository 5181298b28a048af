/*
 * Asset that holds an array of GameObject prefabs, empty by default.
 */
using UnityEngine;

public class Trigger : ScriptableObject
{
	public GameObject[] prefabs = new GameObject[0];
}
