/*
 * Walks an enemy left or right at _speed once Launch(true) is called. Each physics step it casts a
 * 6-unit ray in its facing direction against whatIsVridnix and turns around on a hit. This keeps
 * it moving away from what it sees, while gravity keeps control of the vertical speed.
 */
using UnityEngine;

public class SpidiScript : MonoBehaviour {

    public float _speed;

    private bool _go;
    /// <summary>
    /// Facing direction, either 1 or -1; it is used both as the ray direction and as the velocity
    /// sign.
    /// </summary>
    private int _sens = 1;
    private Animator _anim;
    public LayerMask whatIsVridnix;
    private RaycastHit2D hitvridniX;

    void Start()
    {
        _anim = GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length - 1].GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        if(_go)
        {
            hitvridniX = Physics2D.Raycast(new Vector2(this.transform.position.x, this.transform.position.y), new Vector2(_sens, 0f), 6f, whatIsVridnix);
            if(hitvridniX)
            {
                Flip();
            }
            GetComponent<Rigidbody2D>().velocity = new Vector2(_speed * _sens, GetComponent<Rigidbody2D>().velocity.y);
        }
    }

    public void Launch(bool value)
    {
        _anim.SetBool("Depart", value);
        _go = value;
    }

    public void Flip()
    {
        // The direction and the horizontal scale are negated together, so the sprite always faces
        // the way it moves.
        _sens *= -1;
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }
}
