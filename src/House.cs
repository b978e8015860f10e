using UnityEngine;

/// <summary>
/// Mode 1's house: how many sides the level has and which one is shown.
/// </summary>
public class House : MonoBehaviour
{
    public int faces;
    public int currentFace = 1;
    public bool locked;
}
