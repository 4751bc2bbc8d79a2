/*
 * Asset listing block sprites, each paired with an integer point value.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class BlockSpriteList : ScriptableObject
{
    public List<BlockSprite> list = new List<BlockSprite>();
}

[System.Serializable]
public class BlockSprite
{
    public int point;
    public Sprite sprite;
}
