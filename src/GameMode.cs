using UnityEngine;

public enum Mode { Endless, Level }

[CreateAssetMenu]
public class GameMode : ScriptableObject
{
    public Mode mode;
    /// <summary>
    /// The level played in Level mode, from 1.
    /// </summary>
    public int levelSelected;
}
