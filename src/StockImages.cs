using UnityEngine;

/// <summary>
/// On "StockImages": the sprites of the level editor's blocks, per world.
/// </summary>
public class StockImages : MonoBehaviour
{
    [System.Serializable]
    public class World
    {
        public Sprite[] _blocs;
    }

    public World[] _worlds;
}
