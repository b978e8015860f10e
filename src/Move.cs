/*
 * Drives the player across a side: it rolls forward while the tile ahead is paintable or nothing
 * is ahead, stops at anything else, and turns only once stopped. Arrow keys set one of four
 * direction flags and mark the player started. Tiles tagged Complete that it rolls onto become
 * Through and get a paint object, which is how the game manager's count of Complete tiles falls.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    public float speed = 4f;
    public bool up, down, right, left, moving, started;
    private RaycastHit hit;
    public GameObject paint;
    public ParticleSystem particles;

    void Awake()
    {
        enabled = true;
    }

    // Use this for initialization
    void Start()
    {
        started = false;
        moving = false;
    }

    // Update is called once per frame
    void Update()
    {
        MovePlayer();
        Debug.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * 0.51f, Color.black);
        // Looks 0.52 ahead along the facing; until an arrow key sets started, the player stays put
        // whatever is there.
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, 0.52f))
        {
            if ((hit.collider.gameObject.tag == "Complete" && started == true) || (hit.collider.gameObject.tag == "Through" && started == true))//タグが Complete(塗られる対象)のとき
            {
                moving = true;
                Debug.Log("在Complete");
            }
            else if (hit.collider.gameObject.tag == "Obstacle" && started == true)
            {
                moving = false;
                Debug.Log("在Obstacle");
            }
            else
            {
                moving = false;
                Debug.Log("在else ka" + hit.collider.gameObject.tag);
            }
            Debug.Log("hit.tag:" + hit.collider.gameObject.tag + " moving:" + moving + " started:" + started);
        }
        else
        {
            // Nothing within reach ahead counts as free ground.
            if (started == true)
            {
                moving = true;
            }
        }

        PlayerTrail();

        // Turns apply only while stopped, so a key pressed mid-roll takes effect once the player
        // halts; after hitting an obstacle, pressing right turns it to y 90 and the following
        // raycast checks that way.
        if (moving == false)
        {
            if (up == true && down == false && right == false && left == false)
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            else if (up == false && down == true && right == false && left == false)
            {
                transform.rotation = Quaternion.Euler(0, 180, 0);
            }
            else if (up == false && down == false && right == true && left == false)
            {
                transform.rotation = Quaternion.Euler(0, 90, 0);
            }
            else if (up == false && down == false && right == false && left == true)
            {
                transform.rotation = Quaternion.Euler(0, -90, 0);
            }
        }

        if (Input.GetKey("up"))
        {
            up = true;
            down = false;
            right = false;
            left = false;
            started = true;
            // Called on every frame the key is held, not only when it is first pressed.
            Com_Audio.Instance.SoundDuring(Com_Audio.AC_Switch, -1, 0.4f);
        }
        else if (Input.GetKey("down"))
        {
            up = false;
            down = true;
            right = false;
            left = false;
            started = true;
            Com_Audio.Instance.SoundDuring(Com_Audio.AC_Switch, -1, 0.4f);
        }
        else if (Input.GetKey("right"))
        {
            up = false;
            down = false;
            right = true;
            left = false;
            started = true;
            Com_Audio.Instance.SoundDuring(Com_Audio.AC_Switch, -1, 0.4f);
        }
        else if (Input.GetKey("left"))
        {
            up = false;
            down = false;
            right = false;
            left = true;
            started = true;
            Com_Audio.Instance.SoundDuring(Com_Audio.AC_Switch, -1, 0.4f);
        }
    }
    /// <summary>
    /// A Complete tile the ball rolls onto becomes Through, and paint is left on it.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Complete")
        {
            other.tag = "Through";
            Instantiate(paint, other.transform.position, other.transform.rotation);
        }
    }
    public void PlayerTrail()
    {
        if (moving == true)
        {
            // One particle per frame while moving, so the trail is denser at higher frame rates.
            particles.Emit(1);
        }
    }
    public void MovePlayer()
    {
        if (moving == true)
        {
            // speed is in units per second; the game manager sets it to 15 or 0 every frame.
            transform.Translate(Vector3.forward * Time.deltaTime * speed);
        }
        else
        {
            transform.Translate(Vector3.zero * Time.deltaTime * speed);
        }
    }
}
