using UnityEngine;

/// <summary>
/// Persistent singleton that remembers the colour picked from the last paint puddle.
/// </summary>
public class ColorController : MonoBehaviour
{
    public static ColorController control;

    public Color _color = Color.white;

    private void Awake()
    {
        if (control == null)
        {
            DontDestroyOnLoad(gameObject);
            control = this;
        }
        else if (control != this)
        {
            Destroy(gameObject);
        }
    }

    public void SetColor(Color color)
    {
        _color = color;
    }
}
