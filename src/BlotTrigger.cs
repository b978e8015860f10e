/*
 * Counts how many water hits a blot can take and fades it as it is washed; when washed out, or
 * when it touches an obstacle or the electricity box, it leaves the house's current-side list and
 * is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlotTrigger : MonoBehaviour
{
    public int dirtyRaw;

    private int dirty = 1;

    public int Dirty
    {
        get { return dirty; }
        set
        {
            dirty = value;
            // Alpha runs from 1 when untouched down to 0.2 at zero: dirty 3 of 6 gives 0.5 / 5 * 4
            // + 0.2 = 0.6.
            transform.GetComponent<MeshRenderer>().material.color = new Color(1, 1, 1, (float)dirty / dirtyRaw / 5 * 4 + 0.2f);
        }
    }

    
    private void Start()
    {
        int level = M2_GameManager.initLevel;
        // Integer Random.Range excludes level*2, so level 5 gives 5 to 9; writing the field skips
        // the setter, so the colour is first set on the first hit.
        dirtyRaw = dirty = Random.Range(level, level*2);
        Debug.Log("dirty:" + dirty + "--dirtyRaw:" + dirtyRaw + "%:" + dirty / dirtyRaw / 3 * 2 + 0.33f);
    }

    /// <summary>
    /// Water washes one dirt off; at none the blot is gone.
    /// </summary>
    private void OnParticleCollision(GameObject other)
    {
        Dirty--;
        if (Dirty <= 0)
        {
            HouseScript.instance.currentFaceBlotsList.Remove(gameObject);
            Destroy(gameObject);
        }
    }

    /// <summary> 
    /// 汚れがModel2の壁にぶつかった時、消したいが、ぶつかったら、一緒に消ゆう
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Obstacle")
        {
            HouseScript.instance.currentFaceBlotsList.Remove(gameObject);
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// 汚れが電気ボックスにぶつかった時、消したのなら、これを加えなければ、壊してしまうぜ！
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter(Collision collision)
    {
        //ElectricityBox
        if (collision.transform.tag == "ElectricityBox")
        {
            Debug.Log("ElectricityBox");
            HouseScript.instance.currentFaceBlotsList.Remove(gameObject);
            Destroy(gameObject);
        }
    }
}
