/*
 * Moves the player from raw axis input through its Rigidbody2D and passes the same input to the
 * animator. Touching a Bomb-tagged trigger removes it, adds 100 points and extends the Timer by 5
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Movement : MonoBehaviour
{
    [SerializeField] private Animator anim;
    [SerializeField] private float speed = 4f;
    private Vector2 movement;
    private Rigidbody2D rigitbody;
    private Timer time;
    private GameBehavior gameMan;

    private void Start()
    {
        rigitbody = GetComponent<Rigidbody2D>();
        gameMan = GameObject.Find("GameManager").GetComponent<GameBehavior>();
        time = GameObject.Find("Canvas").GetComponent<Timer>();
    }

    private void Update()
    { 
        // Input is read and stored every frame, then applied in FixedUpdate so that movement
        // happens on the physics step.
        movement.x = Input.GetAxisRaw("Horizontal");
        movement.y = Input.GetAxisRaw("Vertical");

        anim.SetFloat("Horizontal", movement.x);
        anim.SetFloat("Vertical", movement.y);
        anim.SetFloat("Speed", movement.sqrMagnitude);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
            if (other.gameObject.tag == "Bomb")
            {
                Destroy(other.gameObject);
            gameMan.Score += 100;
            Debug.Log("Collected!");
                time.Seconds += 5;
            }
    }

    private void FixedUpdate()
    {
        // The distance per step is speed times the fixed step. With a 0.02 s step, a speed of 4
        // moves 0.08 units along one axis.
        rigitbody.MovePosition(rigitbody.position + movement * speed * Time.fixedDeltaTime);
    }
}
