using UnityEngine;
using System.Collections;

/// <summary>
/// ShieldScript permet de gïŋ―rer les unes des sous objets en fonction de leur apparition (boucliers, etc ...)
/// </summary>
public class ShieldScript : MonoBehaviour
{
    public float _timeAppearrance = 2f;

    // Use this for initialization
    void Start()
    {
        for (int ind = 1; ind<9;ind++)
        {
            // Index 0 of GetComponentsInChildren is this object itself, so children 1 to 8 fade
            // in; fewer than nine transforms throws.
            this.GetComponentsInChildren<Transform>()[ind].GetComponent<FadeColor>().ChangeAlpha(_timeAppearrance, 255f, false, 0f, 0);
        }
        // Colliders stay as set in the scene until the fade time has passed, so the shields turn
        // solid only once visible.
        StartCoroutine(WaitAppear());
    }

    private IEnumerator WaitAppear()
    {
        yield return new WaitForSeconds(_timeAppearrance);
        foreach (PolygonCollider2D obj in this.GetComponents<PolygonCollider2D>())
        {
            obj.enabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
