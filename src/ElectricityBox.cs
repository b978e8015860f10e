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

    /// <summary>
    /// Water on the box counts one touch off.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
        Touch--;
    }

    // Use this for initialization
    void Start()
    {
        // Rounded up: level 7 gives 43 / 5 = 8.6, so 9.
        touch = Mathf.CeilToInt((50 - M2_GameManager.initLevel) / 5f);
    }
}
