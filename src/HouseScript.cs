using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mode 2's house: holds the blots of the side facing the hose and turns to the next side once
/// they are gone.
/// </summary>
public class HouseScript : MonoBehaviour
{
    public static HouseScript instance;

    public List<GameObject> currentFaceBlotsList = new List<GameObject>();
    public int currentFace = 1;
    bool blotsSpawned;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }

    void Update()
    {
        if (!M2_GameManager.instance.gaming)
            return;

        // BlotSpawn places the blots in its Start, so the list is first filled here.
        if (!blotsSpawned)
        {
            blotsSpawned = true;
            FillList();
            return;
        }
        if (currentFaceBlotsList.Count == 0)
        {
            if (currentFace == 4)
            {
                M2_GameManager.instance.HouseClean();
                return;
            }
            currentFace++;
            // -90 degrees about the vertical axis brings the next side to where side 1 was.
            transform.rotation = transform.rotation * Quaternion.Euler(0, -90, 0);
            FillList();
        }
    }

    void FillList()
    {
        currentFaceBlotsList.AddRange(GameObject.FindGameObjectsWithTag("Blot_Face" + currentFace));
    }
}
