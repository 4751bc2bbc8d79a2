/*
 * Asset holding the selected player index and the player entries, each with gem price, prefab,
 * ball color and ball bonuses.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class PlayerList : ScriptableObject
{
    public int selectedPlayer;
    public List<PlayerSetting> list = new List<PlayerSetting>();

}

[System.Serializable]
public class PlayerSetting
{
    public int GemValue;
    public GameObject prefab;
    public Color ballColor;
    public int ballBonus = 1;
    public float ballSpeedBonus = 1;
}
