/*
 * Aims a water hose by dragging and switches its spray on and off. While the game runs, a press
 * outside the UI starts spraying, and each drag frame moves the target point by the pointer's
 * movement before the hose turns to face it. Spray state lives in the static emit flag and Water
 * system, so WaterEmit needs no instance; arrow keys and swipes set the same direction flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoseControl : MonoBehaviour
{
    public bool up, down, right, left;
    public static bool emit;

    private RaycastHit hit;
    public ParticleSystem water;
    public static ParticleSystem Water;
    public Transform target;

    public Vector3 moveVec;
    public Vector3 mousePos;
    Vector3 direction;
    Vector3 targetVec;

    public float speed = 4f;

    float rangeHorizontal = 20;
    float rangeVertical = 20;
    float controlSpeed = 0.2f;
    float divisor = 50.0f;
    bool activeInput;

    private void Awake()
    {
        // The swipe event is static, so OnDestroy removes the handler to stop it reaching a
        // destroyed hose.
        SwipeDetector.OnSwipe += SwipeDetector_OnSwipe;
        // WaterEmit reads this static copy, so a hose must wake before it is called.
        Water = water;
    }

    private void OnDestroy()
    {
        SwipeDetector.OnSwipe -= SwipeDetector_OnSwipe;
    }

    private void SwipeDetector_OnSwipe(SwipeData data)
    {
        Debug.Log("Swipe in Direction: " + data.Direction);

        if (data.Direction.ToString() == "Up")
        {
            up = true;
            down = false;
            right = false;
            left = false;
        }
        else if (data.Direction.ToString() == "Down")
        {
            up = false;
            down = true;
            right = false;
            left = false;
        }
        else if (data.Direction.ToString() == "Right")
        {
            up = false;
            down = false;
            right = true;
            left = false;
        }
        else if (data.Direction.ToString() == "Left")
        {
            up = false;
            down = false;
            right = false;
            left = true;
        }
        else
        {
            up = false;
            down = false;
            right = false;
            left = false;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!M2_GameManager.instance.gaming)
            return;


        if (Input.GetMouseButtonDown(0))
        {
            // A press starting over UI is ignored, and since activeInput stays false the following
            // drag does not aim.
            if (Yu_Util.IsPointerOverGameObject(Input.mousePosition))
            {
                return;
            }

            activeInput = true;

            mousePos = Input.mousePosition;
            emit = true;
        }

        if (activeInput && Input.GetMouseButton(0))
        {

            direction = Input.mousePosition - mousePos;
            // Pixels are divided by 50 across and 35 up, then clamped to x -7..7 and y 1..25 with
            // z 0: a drag of 100 right and 70 up moves the target 2 right and 2 up.
            targetVec = target.position + new Vector3(direction.x / divisor, direction.y / 35, 0);
            target.position = new Vector3(Mathf.Clamp(targetVec.x, -7, 7), Mathf.Clamp(targetVec.y, 1, 25), 0);

            mousePos = Input.mousePosition;
        }



        if (Input.GetMouseButtonUp(0))
        {
            emit = false;
            activeInput = false;
        }

        // Runs every frame but only starts or stops particles when the wanted state differs; an
        // arrow key's emit change below shows on the next frame.
        WaterEmit(emit);
        transform.LookAt(target);

        if (Input.GetKey("up"))
        {
            up = true;
            down = false;
            right = false;
            left = false;
            emit = true;
        }
        else if (Input.GetKey("down"))
        {
            up = false;
            down = true;
            right = false;
            left = false;
            emit = true;
        }
        else if (Input.GetKey("right"))
        {
            up = false;
            down = false;
            right = true;
            left = false;
            emit = true;
        }
        else if (Input.GetKey("left"))
        {
            up = false;
            down = false;
            right = false;
            left = true;
            emit = true;
        }
        else if (Input.GetKeyUp("up") || Input.GetKeyUp("down") || Input.GetKeyUp("right") || Input.GetKeyUp("left"))
        {
            up = false;
            down = false;
            right = false;
            left = false;
            emit = false;
        }
    }

    void JudgeDirection(Vector2 dir)
    {

    }

    public static void WaterEmit(bool isEmit)
    {
        Debug.Log("isEmit:" + isEmit);
        if (isEmit && Water.isStopped)
        {
            Water.Play();
            Com_Audio.Water.Play();
        }
        else if (!isEmit && Water.isPlaying)
        {
            Water.Stop();
            emit = false;
            Com_Audio.Water.Stop();
        }
    }

    IEnumerator InsWater()
    {
        var main = water.main;
        int temp = 0;
        main.startSpeed = 0;
        // Adds 1 to the start speed every 0.02 seconds until it reaches 40, about 0.8 seconds in
        // all.
        while (main.startSpeed.constant < 40)
        {
            main.startSpeed = ++temp;
            yield return new WaitForSeconds(0.02f);
        }
    }
}
