/*
 * Leaves paint marks on a canvas where the player passes: each time a Player trigger enters while
 * coloring is allowed, a painter prefab is spawned at the player's position, parented under the
 * "toile" object and appended to a list. Each matching trigger exit stops painting on the next
 * spawned instance in creation order, and ExitPaint stops all of them. The remaining accessors
 * store flags, a color number and a z value that, apart from zPos stepping on exits, this class
 * does not act on itself.
 */
using UnityEngine;
using System.Collections;

public class PaintController : MonoBehaviour
{

    public GameObject painter;

    /// <summary>
    /// Index of the next instance to stop; it advances once per exit, so spawns A then B are
    /// stopped A first, then B.
    /// </summary>
    private int i = 0;

    private bool _colorOK;
    private bool _isColoring;
    private int numColor;

    ArrayList lignes = new ArrayList();

    private float zPos = 0.01f;
    private GameObject toile;

    void Start()
    {
        // Looked up once by name, so an object called "toile" must exist when Start runs for the
        // later parenting to work.
        toile = GameObject.Find("toile");

    }
   
	private void OnTriggerEnter2D(Collider2D other)
    {
        // Nothing is spawned unless SetColorOK(true) has been called.
        if (other.isTrigger && other.tag == "Player" && _colorOK)
        {
            // The player's x and y are kept but z is forced to 0.
            GameObject e = Instantiate(painter, new Vector3(other.transform.position.x, other.transform.position.y, 0), new Quaternion());
            e.transform.parent = toile.transform;
            e.layer = 18;
            lignes.Add(e);
        }
	}

    private void OnTriggerExit2D(Collider2D other)
    {
        // The bound check makes an exit with no unstopped instance left do nothing.
        if (other.isTrigger && other.tag == "Player" && i < lignes.Count)
        {
            ((GameObject)lignes[i]).GetComponent<Painting>().SetPeintureOK(false);
            i++;
            // Rises 0.001 per stopped instance, e.g. 0.01 becomes 0.011 after the first exit; it
            // is read only through GetZPos.
            zPos += 0.001f;
        }
    }


    public void ExitPaint()
    {
        // Stops every instance, including ones already stopped; the loop has its own counter, so
        // the field i is left unchanged.
        for (int i = 0; i < lignes.Count; i++)
        {
            ((GameObject)lignes[i]).GetComponent<Painting>().SetPeintureOK(false);
        }
    }

    public void SetColors(Color color1, Color color2)
    {
    }

    public void SetColorOK(bool value)
    {
        _colorOK = value;
    }

    public bool GetColorOK()
    {
        return _colorOK;
    }

    public void SetIsColoring(bool value)
    {
        _isColoring = value;
    }

    public bool GetIsColoring()
    {
        return _isColoring;
    }

    public void SetNumColor(int value)
    {
        numColor = value;
    }

    public int GetNumColor()
    {
        return numColor;
    }

    public float GetZPos()
    {
        return zPos;
    }

    public void SetZPos(float value)
    {
        zPos = value;
    }


}
