/*
 * Asset pairing an accessory type with the sprite drawn for it.
 */
using UnityEngine;

[CreateAssetMenu]
public class Accessories : ScriptableObject 
{
    public AccessoriesType accessoriesType;
    public Sprite sprite;
}
