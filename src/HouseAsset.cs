/*
 * Stores house prefabs as an asset made from the editor's Create menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyCreate/Create HouseAsset")]
public class HouseAsset : ScriptableObject
{
    private const string PATH = "Assets/Prefabs/Mode2/HouseAsset.asset";
    public GameObject[] houseAsset;
}
