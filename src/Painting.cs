/*
 * Draws a paint stroke that follows the player. Update samples the player's position on alternate
 * frames while the character's depart flag is on, and adds at most one point per frame to a
 * LineRenderer created in Start, using the colour chosen by the PaintController on "toile". Points
 * are stored relative to the starting position with up to 0.1 of random jitter. ErasePaint is a
 * public coroutine that, after 2 seconds, destroys the stroke unless one of its points lies over
 * toile's bounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Painting : MonoBehaviour
{
    public Material material;
    private Transform player;
    private int lengthOfLineRenderer;
    private ArrayList playerPositions = new ArrayList();
    private int j;
    private int k;
    private int i = 1;
    private bool start;
    private bool first = true;
    private bool okAdd = true;
    private bool peintureOK = true;
    private LineRenderer lineRenderer;
    private Vector3 posDepart;
    private List<Vector3> linePositions = new List<Vector3>();
    private string path = string.Empty;
    private bool _isInside;
    private CharacterControllerScript charaScript;


    void Start()
    {
        charaScript = Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>();

        // Colour numbers 0 to 3 each select one material path; any other number leaves path empty.
        switch (GameObject.Find("toile").GetComponent<PaintController>().GetNumColor())
        {
            case 0:
                path = "Materials/PaintBlue";
                break;

            case 1:
                path = "Materials/PaintRed";
                break;

            case 2:
                path = "Materials/PaintGreen";
                break;

            case 3:
                path = "Materials/PaintYellow";
                break;
        }
        material = Resources.Load(path) as Material;
        player = Bibliotheque.bibliotheque["character"].transform;
        // The stroke's origin is the player's x and y, with z placed in front of toile by GetZPos.
        // Every later point subtracts this x and y.
        posDepart = new Vector3(player.transform.position.x, player.transform.position.y, GameObject.Find("toile").transform.position.z - GameObject.Find("toile").GetComponent<PaintController>().GetZPos());
        lineRenderer = gameObject.AddComponent<LineRenderer>();
        lineRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        lineRenderer.material = material;
        lineRenderer.startWidth = 0.35f;
        lineRenderer.endWidth = 0.35f;
        lineRenderer.useWorldSpace = false;
        // lengthOfLineRenderer is never assigned, so it stays 0 and the line starts with no
        // points.
        lineRenderer.positionCount = lengthOfLineRenderer;
    }

    void Update()
    {
        if (charaScript.depart && peintureOK)
        {
            // okAdd flips every frame, so positions are recorded on alternate frames; 60 moving
            // frames record 30 positions.
            if (okAdd)
            {
                playerPositions.Add(player.transform.position);
                j++;
            }
            okAdd = !okAdd;
        }
        // The first time depart is seen, SetLine(0) arms start once the coroutine resumes, not
        // within this Update.
        if (charaScript.depart && first)
        {
            first = false;
            StartCoroutine(SetLine(0f));
        }
        // k advances every frame but positions are recorded every other frame, so k can catch up
        // with the recorded count; drawing then waits until a recorded position is available.
        if (start && peintureOK && k < playerPositions.Count)
        {
            // i stays one ahead of the number of points drawn, so lengthOfLineRenderer + i - 1 is
            // the newly added last slot; the first point uses positionCount 1 and index 0.
            lineRenderer.positionCount = lengthOfLineRenderer + i;
            Vector3 res = (Vector3)playerPositions[k];
            // With useWorldSpace false, these coordinates are local to this object. z is
            // recomputed from toile for every point.
            linePositions.Add(new Vector3(res.x - posDepart.x + Random.Range(0f, 0.1f), res.y - posDepart.y + Random.Range(0f, 0.1f), GameObject.Find("toile").transform.position.z - GameObject.Find("toile").GetComponent<PaintController>().GetZPos()));
            lineRenderer.SetPosition(lengthOfLineRenderer + (i - 1), linePositions[linePositions.Count - 1]);
            // Clearing start and waiting for SetLine again spaces out the points, at most one per
            // coroutine resume.
            start = false;
            StartCoroutine(SetLine(0f));
            k++;
            i++;
        }
    }

    IEnumerator SetLine(float timeWait)
    {
        yield return new WaitForSeconds(timeWait);
        start = true;
    }

    /// <summary>
    /// Clearing playerPositions does not reset k. Drawing therefore resumes only after more than k
    /// new positions have been recorded.
    /// </summary>
    public void SetPeintureOK(bool value)
    {
        peintureOK = value;
        playerPositions.Clear();
    }

    public Transform GetPlayer()
    {
        return player;
    }

    /// <summary>
    /// After 2 seconds, each point is offset by this object's position and tested strictly against
    /// toile's Renderer bounds, centred on its transform. The first point inside stops the scan and
    /// keeps the stroke. An empty stroke, or one with no point inside, is destroyed. Once _isInside
    /// is true, later calls keep the stroke without checking.
    /// </summary>
    public IEnumerator ErasePaint()
    {
        int i = 0;
        GameObject toile = GameObject.Find("toile");
        yield return new WaitForSeconds(2f);
        while (!_isInside && i < linePositions.Count)
        {
            if (this.transform.position.x + linePositions[i].x > toile.transform.position.x - toile.GetComponent<Renderer>().bounds.size.x / 2)
            {
                if (this.transform.position.x + linePositions[i].x < toile.transform.position.x + toile.GetComponent<Renderer>().bounds.size.x / 2)
                {
                    if (this.transform.position.y + linePositions[i].y < toile.transform.position.y + toile.GetComponent<Renderer>().bounds.size.y / 2)
                    {
                        if (this.transform.position.y + linePositions[i].y > toile.transform.position.y - toile.GetComponent<Renderer>().bounds.size.y / 2)
                        {
                            _isInside = true;
                        }
                    }
                }
            }
            i++;
        }
        if (!_isInside)
        {
            Destroy(this.gameObject);
        }
    }

}
