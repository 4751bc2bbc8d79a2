/*
 * Asset holding a single integer setting named timeLimitAds.
 */
using UnityEngine;

[CreateAssetMenu]
public class AdsLimition : ScriptableObject
{
    public int timeLimitAds;
}
