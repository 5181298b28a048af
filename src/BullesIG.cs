/*
 * Shows a one-time speech bubble for a creature once an object on the _whatIsVridnix layers comes
 * within _range of it. Start looks up the localized line and caches the bubble, player and anchor
 * objects. FixedUpdate tests the overlap until the bubble fires, then calls LaunchBulle.
 * LaunchBulle animates the mouth, halts the creature's movement, turns it toward the player, plays
 * its voice and shows the canvas. HideBulle fits the collider to the bubble and later sets _hide,
 * and Update then fades the bubble out and destroys it.
 */
using SmartLocalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BullesIG : MonoBehaviour {

    public enum leType { Hoop, Cythotek, Megamolon, Babidabouwi, Rouxbot, Trogoglux, Venn };

    public string _key;

    public leType _type;

    /// <summary>
    /// Radius in world units of the circle around this object's position that FixedUpdate tests.
    /// </summary>
    public float _range;

    bool display;

    bool _finished;

    /// <summary>
    /// Layers counted by the overlap test; any collider on one of them inside _range triggers the
    /// bubble.
    /// </summary>
    public LayerMask _whatIsVridnix;

    public Canvas _canvasBulle;

    GameObject target;

    GameObject bulle;

    GameObject character;

    /// <summary>
    /// Set by HideBulle once the display time has passed; while true, Update fades the bubble each
    /// frame.
    /// </summary>
    bool _hide;

    /// <summary>
    /// Alpha shared by the bubble image and its text, so both fade at the same rate from 1.
    /// </summary>
    float _alpha = 1;

    string _content;

    string[] strArr;

    // Use this for initialization
    void Start ()
    {
        display = false;
        _finished = false;
        _hide = false;

        // GetComponentsInChildren includes the canvas's own Transform at index 0, so index 1 is
        // its first active descendant, used here as the bubble.
        bulle = _canvasBulle.GetComponentsInChildren<Transform>()[1].gameObject;
        character = Bibliotheque.bibliotheque["character"];
        // The bubble is moved to this object's position each time it launches.
        target = _canvasBulle.GetComponent<MovingText>().target;

        SetContent();

	}

    void SetContent()
    {
       // The enum value turns into its name, so a Hoop with _key "intro" looks up
       // "DIG_Hoop_intro"; it is read once here, so a later language change is not reflected.
       _content = LanguageManager.Instance.GetTextValue("DIG_" + _type + "_" + _key);
    }

    void FixedUpdate()
    {
        // _finished is set before LaunchBulle, so the bubble launches at most once; Venn and
        // Trogoglux have no branch below and never launch.
        if (!_finished)
        {
            display = Physics2D.OverlapCircle(transform.position, _range, _whatIsVridnix);
            if(display)
            {
                // Hoop and Megamolon speak only while their own script reports they have not
                // fallen; otherwise the test simply repeats on the next FixedUpdate.
                if(_type == leType.Hoop)
                {
                    if(!GetComponent<HoopScript>().GetFallen())
                    {
                        _finished = true;
                        LaunchBulle();
                    }
                    
                }
                if(_type == leType.Rouxbot)
                {
                    _finished = true;
                    LaunchBulle();
                }
                if(_type == leType.Megamolon)
                {
                    if (!GetComponent<MegamolonScript>().GetFallen() )
                    {
                        _finished = true;
                        LaunchBulle();
                    }
                }
                if(_type == leType.Babidabouwi)
                {
                    _finished = true;
                    LaunchBulle();
                }
                if (_type == leType.Cythotek)
                {
                    _finished = true;
                    LaunchBulle();
                }
            }
        }
    }

    
    void Update ()
    {
        if(_hide)
        {
            // alpha devient transparent pour le moment de la destruction
            if(bulle.GetComponent<Image>().color.a > 0)
            {
                // Steps are per rendered frame, not per second: from 1, about 50 frames of 0.02
                // bring alpha to zero or just below, and the else branch then runs.
                _alpha -= 0.02f;
                bulle.GetComponent<Image>().color = new Color(bulle.GetComponent<Image>().color.r, bulle.GetComponent<Image>().color.g, bulle.GetComponent<Image>().color.b, _alpha);
                // The text is reached the same way as the bubble: index 1 of the bubble's active
                // Transforms is its first child, which must carry a Text.
                bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = new Color(bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.r, bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.g, bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.b, _alpha);
            }
            else
            {
                // alpha a 0 donc tout est transparent il reste plus qu'a deetruire
                Destroy(bulle);
                // Only this component is removed; the creature's GameObject stays in the scene.
                Destroy(this);
            }
        }
    }

    private void LaunchBulle()
    {
        // The first active child of this object must carry the Animator; NumBouche 1 opens the
        // mouth and WaitBouche sets it back to 0.
        transform.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche", 1);

        // The mouth stays open for 1 second, or for 0.5 second for a Cythotek, which matches the
        // 0.5 passed to StopCythotek below.
        if(_type != leType.Cythotek)
        {
            StartCoroutine(WaitBouche(1.0f));
        }
        else
        {
            StartCoroutine(WaitBouche(0.5f));
        }

        // Each type halts its own movement script, and only while that script's maxSpeed is
        // non-zero; the coroutines run on this component.
        if (_type == leType.Hoop)
        {
            if (GetComponent<HoopScript>().maxSpeed != 0)
            {
                StartCoroutine(GetComponent<HoopScript>().StopHoop(true));
            }
        }

        if (_type == leType.Babidabouwi)
        {
            if (GetComponent<BabidabouwiScript>().maxSpeed != 0)
            {
                StartCoroutine(GetComponent<BabidabouwiScript>().StopBabidabouwi(true));
            }
        }

        if (_type == leType.Megamolon)
        {
            if (GetComponent<MegamolonScript>().maxSpeed != 0)
            {
                StartCoroutine(GetComponent<MegamolonScript>().StopMegamolon(true));
            }
        }

        if (_type == leType.Cythotek)
        {
            if (GetComponent<GardeMobile>().maxSpeed != 0)
            {
                StartCoroutine(GetComponent<GardeMobile>().StopCythotek(true, 0.5f));
            }
        }

        if (_type == leType.Rouxbot)
        {
            if (GetComponent<RouxbotScript>().maxSpeed != 0)
            {
                StartCoroutine(GetComponent<RouxbotScript>().StopRouxbot(true));
            }
        }

        
        
        Vector3 _scale = transform.localScale;

        // The x scale is set to exactly 1 or -1 to face the player, so any other x scale magnitude
        // is lost; a Cythotek keeps its scale.
        if (_type != leType.Cythotek)
        {
            if (character.transform.position.x < transform.position.x)
            {
                _scale.x = -1;
            }
            else
            {
                _scale.x = 1;
            }
            transform.localScale = _scale;
        }

        if(_type == leType.Hoop)
        {
            SoundScript.instance.PlaySound("hoopVoice", 0.2f);
        }

        if(_type == leType.Megamolon)
        {
            SoundScript.instance.PlaySound("megamolonVoice", 0.5f);
        }

        if (_type == leType.Cythotek)
        {
            SoundScript.instance.PlaySound("cythotekVoice", 0.5f);
        }

        if(_type == leType.Babidabouwi)
        {
            SoundScript.instance.PlaySound("babidabouwiVoice", 0.5f);
        }

        if (_type == leType.Rouxbot)
        {
            SoundScript.instance.PlaySound("rouxbotVoice", 0.2f);
        }

        _canvasBulle.GetComponentInChildren<Text>().text = _content;
        // The canvas takes the target's x and y, with z 8 units lower than the target's.
        _canvasBulle.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z - 8);
        _canvasBulle.enabled = true;

        // The bubble stays fully visible for about 8.1 seconds (0.1 before the collider resize,
        // then 8) before the fade begins.
        StartCoroutine(HideBulle(8.0f));
    }

    IEnumerator WaitBouche(float valueWait)
    {
        yield return new WaitForSeconds(valueWait);
        transform.GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetInteger("NumBouche", 0);
    }

    IEnumerator HideBulle (float valueWait)
    {
        // boxCollider size of the widht and height qfter triger
        yield return new WaitForSeconds(0.1f);
        // The rect is read a short delay after the text was assigned rather than in the same
        // frame, and the collider is then sized to the bubble's width and height.
        bulle.GetComponent<BoxCollider2D>().size = new Vector2(bulle.GetComponent<RectTransform>().rect.width, bulle.GetComponent<RectTransform>().rect.height);
        yield return new WaitForSeconds(valueWait);
        _hide = true;
    }
}
