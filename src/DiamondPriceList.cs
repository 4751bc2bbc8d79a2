/*
 * Asset listing gem packs, each a gem amount with a price defaulting to 0.99.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class DiamondPriceList : ScriptableObject
{
    public List<DiamondCost> list = new List<DiamondCost>();
}

[System.Serializable]
public class DiamondCost
{
    public int diamond = 1;
    public float cost = 0.99f;
}
