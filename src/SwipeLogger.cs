/*
 * Moves the player by swipes. Each accepted swipe picks one of four headings and marks the run
 * started. Every frame, Update casts a short ray ahead to decide whether the player keeps moving.
 * Turning happens only while locked is false, and MovePlayer sets locked on each frame it moves,
 * so a new heading takes effect only after the player stops. Open space ahead also emits trail
 * particles.
 */
using UnityEngine;

public class SwipeLogger : MonoBehaviour
{

    /// <summary>
    /// Forward speed in units per second. At 4 and 60 frames per second the player advances about
    /// 0.067 per frame.
    /// </summary>
    public float speed = 4f;
    public bool up;
    public bool down;
    public bool right;
    public bool left;
    public bool moving;
    /// <summary>
    /// True when the player moved on the last frame. While it is set, Update skips rotation.
    /// </summary>
    public bool locked;
    public bool started;
    RaycastHit hit;
    public GameObject paint;
    public ParticleSystem particles;
    private AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        started = false;
        moving = false;
    }

    private void Awake()
    {
        // Subscribes in Awake so swipes are received from the first frame; OnDestroy removes the
        // handler.
        SwipeDetector.OnSwipe += SwipeDetector_OnSwipe;
    }

    private void OnDestroy()
    {
        SwipeDetector.OnSwipe -= SwipeDetector_OnSwipe;
    }

    private void SwipeDetector_OnSwipe(SwipeData data)
    {
        Debug.Log("Swipe in Direction: " + data.Direction);
        
        // Swipes made before the game manager reports the game as started are ignored, and no
        // sound plays for them.
        if (M1_GameManager.instance.gameStarted == false)
        {
            return;
        }

        // Direction is compared by its enum name. Each branch sets exactly one heading flag, so
        // Update's rotation checks see a single true flag.
        if (data.Direction.ToString() == "Up")
        { 
            up = true;
            down = false;
            right = false;
            left = false;
            started = true;
        }
        else if (data.Direction.ToString() == "Down")
        { 
            up = false;
            down = true;
            right = false;
            left = false;
            started = true;
        }

        else if (data.Direction.ToString() == "Right")
        { 
            up = false;
            down = false;
            right = true;
            left = false;
            started = true;
           
        }
        else if (data.Direction.ToString() == "Left")
        { 
            up = false;
            down = false;
            right = false;
            left = true;
            started = true;
        }

        // The switch sound plays for every accepted swipe, even when the player is still moving
        // and the turn is deferred.
        Com_Audio.Instance.SoundDuring(Com_Audio.AC_Switch, -1, 0.4f);
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit[] hits;
        // Looks 0.51 units along the player's forward axis, so only something nearly adjacent can
        // stop or pass the player.
        hits = Physics.RaycastAll(transform.position, transform.TransformDirection(Vector3.forward), .51f);
        if (hits.Length != 0)
        {
            // RaycastAll's order is not guaranteed, so the hits are sorted and the nearest, the
            // one directly in front, decides.
            System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
            RaycastHit hit = hits[0];
            // Complete or Through lets the player continue; anything else, Obstacle included,
            // stops it. Before the first swipe started is false, so every branch stops the player.
            if ((hit.collider.gameObject.tag == "Complete" && started == true) || (hit.collider.gameObject.tag == "Through" && started == true))
            {
                moving = true;
            }
            else if (hit.collider.gameObject.tag == "Obstacle" && started == true)
            {
                moving = false;
            }
            else
            {
                moving = false;
            }
        }
        else
        {
            // With nothing ahead the player moves and leaves one trail particle per frame. No
            // particles are emitted while passing Complete or Through objects, because PlayerTrail
            // is called only here.
            if (started == true)
            {
                moving = true;
                PlayerTrail();
            }
        }
        // locked comes from the previous frame's MovePlayer. So a swipe made while moving is
        // stored in the flags but applied only once the player halts.
        if (!locked)
        {
            if (up == true && down == false && right == false && left == false)
            {
                // Headings are yaw angles: Up 0, Right 90, Down 180 and Left -90 degrees.
                transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            }
            else if (up == false && down == true && right == false && left == false)
            {
                transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            }
            else if (up == false && down == false && right == true && left == false)
            {
                transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            }
            else if (up == false && down == false && right == false && left == true)
            {
                transform.rotation = Quaternion.Euler(0f, -90f, 0f);
            }

            
        }
        MovePlayer();
    }
    public void PlayerTrail()
    {
        // Update sets moving just before calling this, so the check passes on that path.
        if (moving) 
        {
            
            particles.Emit(1);
        }
    }
    public void MovePlayer()
    {
        
        // Translates along the local forward axis by speed times frame time and sets locked. When
        // not moving it clears locked, so Update may turn the player on the next frame.
        if (moving)
        {
            this.transform.Translate(Vector3.forward * Time.deltaTime * speed);
            locked = true;
        }
        else
        {
            locked = false;
            transform.Translate(Vector3.zero * Time.deltaTime * speed);
        }
    }
}
