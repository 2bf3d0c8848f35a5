/*
 * Holds one revealed gear item: an inspector-set rarity, a next gear position and a holographic
 * proxy, plus name, power, type, level and stat strings hidden from the inspector.
 */
using UnityEngine;

public class GachaRevealObject : MonoBehaviour 
{
    public int rarity;
    public Transform nextGearPos;
    public HolographicPrefabProxy proxy;

    [HideInInspector]
    public string gearName;
    [HideInInspector]
    public string gearPower;
    [HideInInspector]
    public string gearType;
    [HideInInspector]
    public string gearLevel;

    [HideInInspector]
    public string[] gearStats;
    [HideInInspector]
    public string[] gearStatVals;
}
