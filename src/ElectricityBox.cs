using UnityEngine;

public class ElectricityBox : MonoBehaviour
{
    private int touch;

    public int Touch
    {
        get { return touch; }
        set
        {
            // Every set spawns a new spark effect as a child, even when the value does not change.
            touch = value;

            Debug.Log("electric:" + electric);
            Instantiate(electric, transform);
        }
    }

    public ParticleSystem electric;

    // Use this for initialization
    void Start()
    {
        // The division is integer division, done before the float cast. Level 7 gives 43 / 5 = 8.
        touch = Mathf.CeilToInt((float)((50 - M2_GameManager.initLevel) / 5));
    }
}
