/*
 * Makes a ghost that replays the player's recent path with a delay and kills the player when it
 * touches them. GoStart arms the ghost after _timeWait1 seconds. From then on, Update records one
 * player position and scale per frame while the game is not paused. FixedUpdate waits a further
 * _timeWait2 seconds, then shows the sprite and switches on playback. Playback consumes the
 * recorded points as a queue. Once GameController.end is set, the ghost walks to _zoneExit
 * instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GhostScript : MonoBehaviour {

    //-- Déclaration variable
    public Transform player;
    public Transform _alternateScale;
    public GameObject _zoneExit;    
    public float speed;
    public float _timeWait1;
    public float _timeWait2 = 0.5f;
    [HideInInspector]
    public bool _startPlayback = true;

    /// <summary>
    /// Set by GoStart; until then nothing is recorded and the ghost does not move.
    /// </summary>
    private bool start;
    private Vector3 posMoment;
    /// <summary>
    /// Recorded points, oldest first, paired index by index with playerScale; Playback removes the
    /// front entry of each list as it adds replay.
    /// </summary>
    private List<Vector3> playerPositions = new List<Vector3>();
    private List<Vector3> playerScale = new List<Vector3>();
    private float journeyLength;
    private CharacterControllerScript charaScript;
    private GameController gameControllerScript;
    private Animator anim;
    public LayerMask whatIsGround;
    public Transform groundCheck, ceilingCheck, wallCheck;
    private bool grounded;
    private bool ceiled;
    private bool walled;
    /// <summary>
    /// _go marks the wait between arming and playback; _go2 marks active playback and is never
    /// cleared here.
    /// </summary>
    private bool _go;
    private bool _go2;
    private float _timePosition;
    private Vector3 _previousPos;
    private Vector3 _previousScale;
    /// <summary>
    /// Stays 0 until the first Playback call and 1 afterwards, so the ghost always heads for the
    /// second-oldest point.
    /// </summary>
    private int k;
    private float _timeWait;

    //-- Création des variables
	void Start ()
    {
        charaScript = Bibliotheque.bibliotheque["character"].GetComponent<CharacterControllerScript>();
        gameControllerScript = Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>();
        // The Animator sits on the last Transform that GetComponentsInChildren returns;
        // FixedUpdate uses the same lookup to find the sprite.
        anim = GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>();
    }

    //-- Initie le déplacement de départ
    public IEnumerator GoStart()
    {
        // Must run as a coroutine (StartCoroutine) for the delay to apply; if _startPlayback is
        // false, recording still starts but playback never does.
        yield return new WaitForSeconds(_timeWait1);
        start = true;
        if(_startPlayback)
        {
            _go = true;
        }
    }

    //-- Déplacement principal du fantôme
    void Update ()
    {
        if(start && charaScript != null && !charaScript.getIsEnded() && !GameController.echap)
        {
            // Read as (canvas exists and is not paused) or (canvas absent): recording happens
            // whenever no pause menu is open, so pausing freezes the queue and keeps the delay
            // intact.
            if(GameObject.Find("CanvasTransportail") != null && !GameObject.Find("CanvasTransportail").GetComponent<MenuPause2>().GetPause() || GameObject.Find("CanvasTransportail") == null)
            {
                // The ghost's own z is stored so the replay only follows x and y.
                playerPositions.Add(new Vector3(player.transform.position.x, player.transform.position.y, this.transform.position.z));
                // The scale is taken from the player itself only when it is named vridniX;
                // otherwise the scale comes from _alternateScale.
                if(player.name == "vridniX")
                {
                    playerScale.Add(player.transform.localScale);
                }
                else
                {
                    playerScale.Add(_alternateScale.transform.localScale);
                }
                if(_go2)
                {
                    Playback();
                }
            }            
        }

        // End sequence: the ghost ignores recording and moves 0.05 units per frame straight to the
        // exit, showing the rising pose while the exit is level with it or above it.
        if(GameController.end && !charaScript.getIsEnded() && !GameController.echap)
        {
            if(_zoneExit.transform.position.y >= this.transform.position.y)
            {
                anim.SetInteger("EtatSaut", 1);
            }
            else
            {
                anim.SetInteger("EtatSaut", -1);
            }
            this.transform.position = Vector2.MoveTowards(this.transform.position, _zoneExit.transform.position, 0.05f);
        }
	}

    private void FixedUpdate()
    {
        // Each circle has radius 0.1 and is shifted 0.1 from its check point; the wall probe
        // always shifts toward negative x.
        grounded = Physics2D.OverlapCircle(new Vector2(groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsGround);
        ceiled = Physics2D.OverlapCircle(new Vector2(ceilingCheck.position.x, ceilingCheck.position.y - 0.1f), 0.1f, whatIsGround);
        walled = Physics2D.OverlapCircle(new Vector2(wallCheck.position.x - 0.1f, wallCheck.position.y), 0.1f, whatIsGround);

        anim.SetBool("Ground", grounded);
        anim.SetBool("Ceiling", ceiled);
        anim.SetBool("Wall", walled);

        // Counts fixed time after arming; playback starts once _timeWait2 is exceeded. By then one
        // point per rendered frame has piled up, for example about 30 points at 60 fps with 0.5 s,
        // and that backlog is the ghost's lag.
        if(_go)
        {
            _timePosition += Time.fixedDeltaTime;
            if(_timePosition > _timeWait2)
            {
                _go = false;
                _go2 = true;
                GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<SpriteRenderer>().enabled = true;
            }
        }
    }

    //-- Fonction de déplacement du fantôme
    public void Playback()
    {
        if(GameObject.Find("CanvasTransportail") != null && !GameObject.Find("CanvasTransportail").GetComponent<MenuPause2>().GetPause() || GameObject.Find("CanvasTransportail") == null)
        {
            // The step is the distance times 20. For a distance of 0.3 the step is 6, so
            // MoveTowards always lands exactly on the recorded point within one call.
            float distCovered = (Vector3.Distance(this.transform.localPosition, playerPositions[k]) * 0.02f) / 0.001f;
            this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, new Vector3(playerPositions[k].x, playerPositions[k].y, this.transform.localPosition.z), distCovered);
            this.transform.localScale = playerScale[k];
            // The first call only advances k to 1. After that, each call removes index 0, so the
            // list length stays constant because Update adds one entry per frame.
            if(k > 0)
            {
                // The walking animation starts once consecutive points differ in x after rounding
                // to 2 decimals; it is never turned off here.
                if(System.Math.Round(playerPositions[k].x, 2) != System.Math.Round(playerPositions[k - 1].x, 2))
                {
                    anim.SetBool("Depart", true);
                }
                if(playerPositions[k].y >= playerPositions[k - 1].y)
                {
                    anim.SetInteger("EtatSaut", 1);
                }
                else
                {
                    anim.SetInteger("EtatSaut", -1);
                }
                playerPositions.RemoveAt(k-1);
                playerScale.RemoveAt(k-1);
            }
            else
            {
                k++;
            }
        }        
    }

    IEnumerator RemoveTab(int index)
    {
        yield return new WaitForSeconds(1f);
        playerPositions.RemoveAt(index);
    }

    //-- Gestion de la collision entre le fantôme et le joueur
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only a trigger collider named vridniX counts, and not after the level end; it stops the
        // walk animation, marks the character dead and plays the failure sound.
        if (other.isTrigger && other.name == "vridniX" && !GameController.end)
        {
            anim.SetBool("Hit", true);
            anim.SetBool("Depart", false);
            gameControllerScript.setCharaIsDead(true);
            SoundScript.instance.PlaySound("end_failure", 0.25f, 0f, false, 0f);
        }
    }
}
