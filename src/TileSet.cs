using UnityEngine;

/// <summary>
/// Defaults to an empty array, so a new asset holds no tiles.
/// </summary>
public class TileSet : ScriptableObject {	
	// Stores a list of tiles that can be added with the tile editor
	public Transform[] prefabs = new Transform[0];
}
