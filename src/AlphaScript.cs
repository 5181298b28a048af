using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Patrolling Trog. It walks in direction sens, hops low walls, turns at obstacles, fires missiles
/// every 3 seconds of shooting time and can be stunned or killed by an invincible player.
/// </summary>
public class AlphaScript : EnemyScript
{
    private RaycastHit2D hitWall1;              //Raycast qui vérifie si le trog touche un mur
    private RaycastHit2D hitWall2;              //Raycast qui vérifie si le trog touche un mur
    private RaycastHit2D checkJump1;            //Raycast qui vérifie si le trog doit sauter
    private RaycastHit2D checkJump2;            //Raycast qui vérifie si le trog doit sauter

    public int lifepoints = 1;                        //Points de vie du Trog
    /// <summary>
    /// Random hops use this force times 1.2, which gives (60, 600).
    /// </summary>
    private Vector2 _jumpForce = new Vector2(50,500); //Force du premier saut, multipliée par 1.2 quand il saute aléatoirement
    private Vector2 vect;                             //Vecteur pour la direction du missile

    private bool grounded;                      //Booléen pour savoir s'il est au sol
    private bool fallen;                        //Booléen pour s'il est tombé
    private bool stop;                          //Booléen pour stop le Trog

    public bool below;                          //Booléen du personnage en-dessous du Trog
    public bool belowCeiling;                   //Booléen si le personnage est en dessous du plafond

    private float timeStop;                     //Variable de décompte pour la pause du Trog quand ni lui, ni le perso sont au bord du réseau

    public LayerMask whatIsWall;                //Layermask pour les murs
    public LayerMask whatIsGround;              //Layermask pour le sol
    public Transform groundCheck;               //Transform pour le sol

    public int speedMissile;                    //Vitesse de déplacement du missile
    private float _timeDamage;                  //Variable de décomptre pour le temps de retournement
    private int nextTimeJump;                   //Variable pour le prochain saut
    private GameObject hat;                     //GameObject pour le chapeau


    public bool catapulted;                     //Bool pour le Trog Catapulté
    public bool justCatapulted;                 //Bool pour le Trog JUSTE Catapulté
    private bool _isJumping;                     //Bool pour savoir s'il est en train de sauter
    private bool _justJumped;                    //Bool pour savoir sil est juste en train de sauter, évite les changements de velocité de manière accidentelle
    private bool _shooting;                      //Bool pour savoir s'il a tiré sur le perso ou non
    private bool immobile;                       //Bool pour savoir s'il ne peut plus bouger
    private bool wasOnTop;                       //Sert à savoir si le character était au dessus du Trog au moins une fois pour ne pas déclencher la mort
    private bool _cooldownDamage;                //Bool pour savoir si le trog à récéemment subi des dégâts
    [HideInInspector] public Animator anim;       //Variable pour l'animator
    /// <summary>
    /// Shared by all Trogs. At most two missile sounds play until ResetSound clears the count 0.05
    /// seconds after a shot.
    /// </summary>
    private static int valueMaxSound = 0;        //Valeur pour le nombre de sons entendus actuellements en Lucilium
    
    private float timeJump;                     //Compteur du temps depuis le dernier saut
    private float timeShoot;                    //Compteur du temps depuis le dernier tir
    /// <summary>
    /// Shared by all Trogs. Once the list passes 50 missiles, the oldest is destroyed.
    /// </summary>
    public static List<GameObject> _missiles = new List<GameObject>(); //Liste des missiles tirés, pour gérer la destruction
    private GameObject missile_prefab;          //Prefab du missile
    private bool justFliped;                    //Bool pour savoir si le trog est juste retourné 
    private bool _dead;                         //Bool pour savoir si le trog est mort
    
    public bool _waitIdle;			            //Permet d'attendre en idle
    public bool _portal;                        //Permet de savoir si le trog est apparu depuis un portail
    public bool _rage;                          //Permet d'activer un mode où le trog tire tjs sur le perso, tjs vulnérable
    private GameObject _parent;                 //Permet de supprimer les doppelgangers du trog
    private GameObject missile_clone;           //Clone du missile tiré
    private GameObject _soundPrefab;
    private GameObject _soundClone;
    private SoundScriptPerso soundScriptPerso;
    
    public bool firstAlpha;

    private void Awake(){
        missile_prefab = Resources.Load("Prefabs/Foes/MissileTrog") as GameObject;
        _soundPrefab = Resources.Load("Prefabs/Others/SoundsTrogo") as GameObject;
    }

    // Start is called before the first frame update
    void Start()
    {
        //Les Trog commencent toujours vers la droite, on retourne les TrogHomogene au début
        if(sens == 0){
            // Random.Range with ints excludes the upper bound, so this is a 50/50 choice between 0
            // and 1.
            if(Random.Range(0,2) == 1){
                sens = -1;
                Flip(true);
            }
            else{
                sens = 1;
            }            
        }else if(sens == -1){
            Flip(true);
        }

        //Caractéristiques de base du trog
        _isJumping = false;
        _justJumped = false;
        character = Bibliotheque.bibliotheque["character"];
        if(character != null)
            charaScript = character.GetComponent<CharacterControllerScript>();
        // The Animator is taken from the last Transform in the hierarchy, so child order matters.
        anim = GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>();
                
        //Controlleurs du jeu et du son
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController>();
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
        
        //Variables de controle
        immobile = false;
        catapulted = false;

        //Gestion des sons
        _soundClone = Instantiate(_soundPrefab, Vector3.zero, new Quaternion(0,0,0,0));
        _soundClone.transform.parent = transform;
        // Fixed sibling index 5. CreateMissile reads children 4 and 5 as missile spawn points, so
        // this insertion can shift them.
        _soundClone.transform.SetSiblingIndex(5);
        soundScriptPerso = _soundClone.GetComponent<SoundScriptPerso>();
        
        justCatapulted = false;
        belowCeiling = false;
        fallen = false;


        
        //Empêcher le Trog de sortir du réseau à grande vitesse car les layermasks ne sont pas assez efficaces
        GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        
        // A Trog waiting in idle neither plays the departure animation nor starts its shooting
        // timer.
        if(!_waitIdle){
            anim.SetBool("Depart",true);
            _shooting = true;
        }

        //Empêcher tous les trogs de sauter au même moment
        nextTimeJump = Random.Range(3,8);


        //Gestion des doppelgangers
        if (GameObject.Find("Doppelgangers") != null)
        {
            _parent = GameObject.Find("Doppelgangers");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Velocity is zeroed during a level rotation or while idle, so the Trog does not drift.
        if (GameController.rotationNow || _waitIdle)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
        }
        else
        {      
            //Avance tant que c'est normal
            if(grounded && !justCatapulted && !fallen && !_justJumped){
                if(!immobile){
                    if(grounded){
                        _isJumping = false;
                        GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
                    }
                    catapulted = false;
                }else{
                    GetComponent<Rigidbody2D>().velocity = new Vector2(0,GetComponent<Rigidbody2D>().velocity.y);
                }
            }else if(_isJumping){
                GetComponent<Rigidbody2D>().velocity = new Vector2(sens*maxSpeed,GetComponent<Rigidbody2D>().velocity.y);
            }else if(!catapulted && !justCatapulted){
                GetComponent<Rigidbody2D>().velocity = new Vector2(sens*maxSpeed,GetComponent<Rigidbody2D>().velocity.y);
            }

            //Sert à savoir où se trouve le perso
            if(character != null  && !charaScript.getIsEnded()){
                // The character counts as below when it is under the Trog's vertical centre plus
                // half of the sprite height.
                if(character.transform.position.y < transform.position.y + GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length-1].GetComponent<Renderer>().bounds.size.y/2){
                    below = true;
                }else{
                    below = false;
                }
                if(character.transform.position.y < transform.position.y - GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length-1].GetComponent<Renderer>().bounds.size.y/2 && charaScript.getIsCeiled()){
                    belowCeiling = true;
                }else{
                    belowCeiling = false;
                }
            }

            
            //Check les raycasts, jump et retournement si nécessité
            grounded =  Physics2D.OverlapCircle(new Vector2(groundCheck.position.x,groundCheck.position.y),.15f, whatIsGround);
            // Two short wall probes at plus and minus a quarter of the sprite height, reaching
            // 0.35 units ahead. Either hit turns the Trog.
            hitWall1 = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length-1].GetComponent<Renderer>().bounds.size.y/4), new Vector2(sens,0), .35f, whatIsWall);
            hitWall2 = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y - GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length-1].GetComponent<Renderer>().bounds.size.y/4), new Vector2(sens,0), .35f, whatIsWall);
            // Longer probes of 1 unit near the top and bottom of the sprite. A hit at the bottom
            // with a free path at the top means a low wall, so the Trog jumps.
            checkJump1 = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length-1].GetComponent<Renderer>().bounds.size.y/2.25f), new Vector2(sens,0), 1, whatIsWall);
            checkJump2 = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y - GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length-1].GetComponent<Renderer>().bounds.size.y/2.25f), new Vector2(sens,0), 1, whatIsWall);

            if(!checkJump1 && checkJump2 && !_justJumped && grounded && !immobile){
                Jump(_jumpForce);
            }

            if(hitWall1 || hitWall2){
                //Flip est appelé avec le bool fixé sur false pour ne pas déclencher l'animation de virage
                if(grounded && !immobile && !catapulted && !fallen && !GameController.rotationNow){
                    // Called with false so the turning animation does not play.
                    Flip(false);
                }
            }
        }
    }
    
    private void FixedUpdate() {
        //Sauts aléatoires
        timeJump += Time.deltaTime;
        
        if (!_waitIdle){
            if(timeJump > nextTimeJump){
                timeJump = 0;
                // Later hops come every 4 to 5 seconds, since the upper bound is excluded.
                nextTimeJump = Random.Range(4,6);
                if(grounded && !_cooldownDamage && !immobile && !_isJumping){
                    Jump(_jumpForce*1.2f);
                }
            }
        }
        //Détecte s'il a encore is in cooldown, empêche le trog de rebondir sur le perso, permet au perso d'avoir un temps de réaction
        if (!_waitIdle){
            // The stun lasts 1.5 seconds. The timer pauses during level rotation, so the stun
            // resumes afterwards.
            if(_cooldownDamage && !_dead){
                if (!GameController.rotationNow)
                {
                    _timeDamage += Time.fixedDeltaTime;
                }

                if (_timeDamage > 1.5f)
                {
                    _timeDamage = 0;
                    anim.SetBool("Stunned", false);
                    _cooldownDamage = false;
                    immobile = false;
                }
            }
        }
        
        //Création des missiles
        if (!_waitIdle){
            if(_shooting){
                if(!_cooldownDamage && !_dead){
                    // The shooting timer pauses while stunned or dead. A missile is launched once
                    // it passes 3 seconds.
                    timeShoot += Time.deltaTime;
                }
                if(timeShoot > 3){
                    timeShoot = 0;
                    // Cleared here and set again only by CooldownShoot or Stop, so a second shot
                    // cannot start before the first one finishes.
                    _shooting = false;
                    LaunchMissile();
                }
                
            }
        }

        if(character != null && character.GetComponent<CharacterControllerScript>() != null)
        {
            if(character.GetComponent<CharacterControllerScript>().GetInvincible() && !_rage){
                // When the player is invincible, the Trog turns away from the character after 0.2
                // seconds. Otherwise it turns toward the character after 1 second. justFliped
                // ensures only one turn is pending at a time.
                if(((character.transform.position.x - transform.position.x)/sens > 0) && !justFliped  && !immobile){
                    justFliped = true;
                    StartCoroutine(LaunchFlip(true));
                }
            }else{
                // Setting this outside the stun forces the next stun check past 1.5, ending any
                // stun as soon as the player is no longer invincible or rage is active.
                _timeDamage = 5;
                if(((character.transform.position.x - transform.position.x)/sens < 0) && !justFliped && !immobile){
                    justFliped = true;
                    StartCoroutine(LaunchFlip(false));
                }
            }
        }
        anim.SetBool("Ground", grounded);
    }
    private IEnumerator ResetSound()
    {
        yield return new WaitForSeconds(0.05f);
        valueMaxSound = 0;
    }
    private IEnumerator LaunchFlip(bool invicible){
        if(invicible){        
            yield return new WaitForSeconds(0.2f);
        }else{
            yield return new WaitForSeconds(1f);
        }
        justFliped = false;
        // Reads the facing from the scale sign, which assumes localScale.x is exactly 1 or -1. The
        // condition is tested again after the delay, so the Trog does not turn if the character
        // has moved in the meantime.
        sens = (int)transform.localScale.x;
        if(character != null){
            if(invicible){
                if(((character.transform.position.x - transform.position.x)/sens > 0)){
                    Flip(false);
                }
            }else{ 
                if(((character.transform.position.x - transform.position.x)/sens < 0)){
                    Flip(false);
                }
            }
        }
    }
    
    //Lancement d'un missile
    private void LaunchMissile(){
        
        if(character != null){
            if(((character.transform.position.x - base.transform.position.x < 0) && sens == 1) || ((character.transform.position.x - base.transform.position.x > 0) && sens == -1)){
                Flip(false);
            }
        }
        
        // The Trog stays still from the start of the shot until CooldownShoot, about 1 second
        // later.
        immobile = true;
        anim.SetBool("Depart",false);
        StartCoroutine(CreateMissile());
    }


    //Création d'un missile et lancement dans la bonne direction
    private IEnumerator CreateMissile(){
        yield return new WaitForSeconds(0.5f);
        
        if(!_dead && character != null){
            Vector2 dir;
            dir = new Vector2();
            // Direction is scaled so that its larger component is plus or minus 1. For example (4,
            // 2) becomes (1, 0.5). If both components have equal magnitude, dir stays (0, 0).
            Vector2 vect = (Vector2) (character.transform.position - GetComponentsInChildren<Transform>()[4].transform.position);
            if(Mathf.Abs(vect.x) > Mathf.Abs(vect.y)){
                dir.x = vect.x / Mathf.Abs(vect.x);
                dir.y = vect.y / Mathf.Abs(vect.x);
            }else if(Mathf.Abs(vect.x) < Mathf.Abs(vect.y)){
                dir.x = vect.x / Mathf.Abs(vect.y);
                dir.y = vect.y / Mathf.Abs(vect.y);
            }

            // The missile leaves from the upper spawn point, child 4, unless the top probe is
            // blocked. In that case it uses child 5. If both probes hit, no missile is fired.
            if(!checkJump1){
                if(valueMaxSound < 2){
                    soundScriptPerso.PlaySound(3,1,0,false);
                }
                
                valueMaxSound ++;
                missile_clone = Instantiate(missile_prefab, new Vector3(GetComponentsInChildren<Transform>()[4].transform.position.x, GetComponentsInChildren<Transform>()[4].transform.position.y,-1), new Quaternion(0,0,0,0));
                _missiles.Add(missile_clone);
                missile_clone.transform.parent = Bibliotheque.bibliotheque["projectiles"].transform;
                StartCoroutine(missile_clone.GetComponent<BouncingShots>().LaunchDirection(dir*speedMissile));
            }else if(!checkJump2){ 
                if(valueMaxSound < 2){
                    soundScriptPerso.PlaySound(3,1,0,false);
                }
                
                valueMaxSound ++;
                missile_clone = Instantiate(missile_prefab, new Vector3(GetComponentsInChildren<Transform>()[5].transform.position.x, GetComponentsInChildren<Transform>()[5].transform.position.y,-1), new Quaternion(0,0,0,0));
                _missiles.Add(missile_clone);
                missile_clone.transform.parent = Bibliotheque.bibliotheque["projectiles"].transform;
                StartCoroutine(missile_clone.GetComponent<BouncingShots>().LaunchDirection(dir*speedMissile));
            }
            if (_missiles.Count > 50)
            {
                Destroy(_missiles[0]);
                _missiles.RemoveAt(0);
            }

            
            StartCoroutine(ResetSound());
            StartCoroutine(CooldownShoot());

        }
    }

    //Cooldown avant le prochain tir
    private IEnumerator CooldownShoot(){
        yield return new WaitForSeconds(0.5f);
        if(!_cooldownDamage){
            if(Random.Range(0,2) == 0){
                Flip(false);
            }
            if(!_waitIdle)
                immobile = false;
            
            anim.SetBool("Depart",true);
        
        }
        _shooting = true;
    }

    //Redresser le Trog si jamais il est de travers pour quoique ce soit
    private IEnumerator PutBackStraight(){
        yield return new WaitForSeconds(0.02f);
        transform.Rotate(new Vector3(0,0,-45));
    }
    //Bonds du Trog
    
    void Jump(Vector2 jumpforce){
        _isJumping = true;
        _justJumped = true;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(jumpforce.x * sens, jumpforce.y));
        StartCoroutine(CooldownJump());
    }


    IEnumerator CooldownJump(){
        yield return new WaitForSeconds(0.1f);
        _justJumped = false;
    }

    //Collider permettant de désactiver les collisions avec les plateformes pour passer dessus
    private void OnTriggerStay2D(Collider2D other) {
        // Layer 28 holds platform triggers. The Trog collides with a platform only when the
        // trigger lies below its ground check, so it can pass up through platforms from
        // underneath.
        if(other.gameObject.layer == 28){
            if(other.transform.position.y < groundCheck.position.y){
                foreach (Collider2D col in GetComponents<Collider2D>())
                {
                    // The platform collider is taken from the trigger's parent, so each trigger
                    // must sit under a platform that has a Collider2D.
                    Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent<Collider2D>(), false);
                }
            }else{
                foreach (Collider2D col in GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent<Collider2D>());
                }
            }
        }
            
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if(other.gameObject.layer == 28){
            if(other.transform.position.y < groundCheck.position.y){

                foreach (Collider2D col in GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent<Collider2D>(), false);
                }
            }else{
                foreach (Collider2D col in GetComponents<Collider2D>())
                {
                    Physics2D.IgnoreCollision(col, other.transform.parent.GetComponent<Collider2D>(), true);
                }    
            }
        }

        // Contact kills a non-invincible player unless the Trog is stunned. Damage needs the
        // player to also look invincible.
        if(other.tag == "Player"){
            //Permet de voir si le perso est invincible pour tuer le Trog à son contact ou non
            if(!other.gameObject.GetComponent<CharacterControllerScript>().GetInvincible() && !_cooldownDamage){
                gameControllerScript.setCharaIsDead(true);
                SoundScript.instance.PlaySound("end_failure", 0.25f, 0, false, 0);
            }else if(!_cooldownDamage && other.gameObject.GetComponent<CharacterControllerScript>().GetLooksInvincible()){
                TakeDamage();
            }
        }
    }

    /// <summary>
    /// Stuns the Trog for 1.5 seconds and removes one life point. At 0 it updates the Trog counter,
    /// clears projectiles and plants when none are left, and is removed 1 second later.
    /// </summary>
    public void TakeDamage(){
        //Permet de montrer au do perso qu'il a PHLAAAPPé le Trog
        anim.SetBool("Stunned", true);

        _cooldownDamage = true;
        _timeDamage = 0;
        immobile = true;
        
        GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
        lifepoints -= 1;
        if(lifepoints > 0){
            soundScriptPerso.PlaySound(0,-1,0,false);
        }
        anim.SetInteger("Lifepoints",lifepoints);

        // Checks for exactly zero, so a hit that lands while already at 0 or below does not repeat
        // the death.
        if(lifepoints == 0){            
            if(GetComponent<TrogoSpawned>() != null){
                GetComponent<TrogoSpawned>().IsDead();
            }

            if (firstAlpha)
            {
                soundScriptPerso.PlaySound(2,-1,0,false);
            }
            else
            {
                soundScriptPerso.PlaySound(1,-1,0,false);
            }

            // Untagged so the Trog is no longer counted as a live Trog.
            tag = "Untagged";
            GameObject.Find("TrogogluxController").GetComponent<TrogogluxController>().UpdateNumber();
            if(GameObject.Find("TrogogluxController").GetComponent<TrogogluxController>()._nbTrogoglux == 0){
                if(gameControllerScript.numMonde != 4){
                    Destroy(_parent);
                }
                foreach(Transform t in Bibliotheque.bibliotheque["projectiles"].transform.GetComponentsInChildren<Transform>()){
                    if(t != Bibliotheque.bibliotheque["projectiles"].transform)
                        Destroy(t.gameObject);
                }
                foreach(GameObject g in GameObject.FindGameObjectsWithTag("Plant")){
                    Destroy(g);
                }
            }
            if(GetComponent<LaunchCutscene>() != null){
                GetComponent<LaunchCutscene>().LaunchCS();
            }

            _dead = true;
            // Gravity is turned off so the dead Trog stays in place during its last second.
            GetComponent<Rigidbody2D>().gravityScale = 0;
            
            Stop(true);
            StartCoroutine(KillTrog());
        }
    }

    public IEnumerator KillTrog(){
        yield return new WaitForSeconds(1);
        // A Trog that came from a portal keeps its GameObject and loses only this component.
        Destroy(this);
        if(!_portal)
            Destroy(gameObject);
    }

    /// <summary>
    /// Stop(true) freezes the Trog in idle. _shooting is always re-armed, so shooting resumes after
    /// Stop(false).
    /// </summary>
    public void Stop(bool value){
        immobile = value;
        _waitIdle = value;
        anim.SetBool("Depart",!value);
        _shooting = true;
    }

    public bool getImmobile(){
        return immobile;
    }

    public void setImmobile(bool value){
        immobile = value;
    }

    public void SetFallen(bool value){
        fallen = value;
    }

    public bool GetFallen(){
        return fallen;
    }

    public bool GetCooldownDamage(){
        return _cooldownDamage;
    }

    
}
