/*
 * Asset holding a shared 2D direction vector, starting at zero.
 */
using UnityEngine;

[CreateAssetMenu]
public class ShotDirection : ScriptableObject
{
    public Vector2 direction = new Vector2(0,0);

}
