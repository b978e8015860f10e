/*
 * Scatters dirt blots over the four vertical sides of this object's collider box. Start loads the
 * blot prefabs, caches the box center and half-sizes, sets the four per-side counters and spawns
 * everything once. Each blot becomes a child of this object and carries a tag naming its side.
 */
using UnityEngine;

public class BlotSpawn : MonoBehaviour
{
    public GameObject[] blots;
    Vector3 houseCenter;
    Vector3 extents;

    /// <summary>
    /// Each of the four loops spawns this many, so 40 gives 160 blots in all.
    /// </summary>
    public static int blotNumFixedOfLevel = 40;

    [HideInInspector]
    public int BlotNum_Face1;
    [HideInInspector]
    public int BlotNum_Face2;
    [HideInInspector]
    public int BlotNum_Face3;
    [HideInInspector]
    public int BlotNum_Face4;

    public static BlotSpawn instance;
    // Use this for initialization
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            if (instance != this)
            {
                Destroy(this);
            }
        }
    }
    void Start()
    {
        //Blotsフォルダからすべてのプレハブを取得
        blots = Resources.LoadAll<GameObject>("Blots");

        // Needs a Collider on the same object; its world-space bounds are the house box all four
        // sides come from.
        Bounds temBounds = GetComponent<Collider>().bounds;
        houseCenter = temBounds.center;
        extents = temBounds.extents;
        BlotNum_Face1 = BlotNum_Face2 = BlotNum_Face3 = BlotNum_Face4 = blotNumFixedOfLevel;

        SpawnBlot();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void SpawnBlot()
    {
        //Face1
        for (int i = 0; i < blotNumFixedOfLevel; i++)
        {
            Vector3 temPos = RangePosition();
            // Face1 lies on the low-z side, 0.05 outside the bounds so the blot sits just in front
            // of the wall; the integer z rotation runs from 0 to 360 degrees.
            GameObject clone = Instantiate(RangeBlot(), new Vector3(temPos.x, temPos.y, houseCenter.z - extents.z - 0.05f), Quaternion.Euler(new Vector3(0, 0, Random.Range(0, 361))), transform);
            clone.tag = "Blot_Face1";
        }
        //Face3
        for (int i = 0; i < blotNumFixedOfLevel; i++)
        {
            Vector3 temPos = RangePosition();
            GameObject clone = Instantiate(RangeBlot(), new Vector3(temPos.x, temPos.y, houseCenter.z + extents.z + 0.05f), Quaternion.Euler(new Vector3(0, 180, Random.Range(0, 361))), transform);
            clone.tag = "Blot_Face3";
        }
        //Face2
        for (int i = 0; i < blotNumFixedOfLevel; i++)
        {
            Vector3 temPos = RangePosition();
            GameObject clone = Instantiate(RangeBlot(), new Vector3(houseCenter.x - extents.x - 0.05f, temPos.y, temPos.z), Quaternion.Euler(new Vector3(0, 90, Random.Range(0, 361))), transform);
            clone.tag = "Blot_Face2";
        }
        //Face4
        for (int i = 0; i < blotNumFixedOfLevel; i++)
        {
            Vector3 temPos = RangePosition();
            GameObject clone = Instantiate(RangeBlot(), new Vector3(houseCenter.x + extents.x + 0.05f, temPos.y, temPos.z), Quaternion.Euler(new Vector3(0, -90, Random.Range(0, 361))), transform);
            clone.tag = "Blot_Face4";
        }
    }

    /// <summary>
    /// 面の範囲内を設定
    /// </summary>
    /// <returns></returns>
    Vector3 RangePosition()
    {
        // Picks a point inside the box shrunk by 0.30 on every side, keeping blots off the edges;
        // each side keeps two of these coordinates and replaces the third. Example: center x 0 and
        // extent 2 give x in -1.7 to 1.7.
        float X = Random.Range(houseCenter.x - extents.x + 0.30f, houseCenter.x + extents.x - 0.30f);
        float Y = Random.Range(houseCenter.y - extents.y + 0.30f, houseCenter.y + extents.y - 0.30f);
        float Z = Random.Range(houseCenter.z - extents.z + 0.30f, houseCenter.z + extents.z - 0.30f);

        return new Vector3(X, Y, Z);
    }

    GameObject RangeBlot()
    {
        // Integer Random.Range excludes 3, so only the first three loaded prefabs are used and at
        // least three must exist; the quarter-turn is written on the prefab before it is cloned.
        int Num = Random.Range(0, 3);
        GameObject blot = blots[Num];
        int angle = Random.Range(0, 4);
        blot.transform.eulerAngles = new Vector3(0, 0, angle * 90);
        return blot;
    }
}
