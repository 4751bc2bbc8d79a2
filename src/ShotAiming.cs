using UnityEngine;

/// <summary>
/// Releasing the pointer above the spawn point aims the shot at it and asks for the volley.
/// </summary>
public class ShotAiming : MonoBehaviour
{
    [SerializeField] ShotDirection shotDirection;

    void Update()
    {
        if (Input.GetMouseButtonUp(0) && !BallSpawner.isSpawning)
        {
            Vector2 direction = Camera.main.ScreenToWorldPoint(Input.mousePosition) - Singleton<BallSpawner>.Instance.spawnPosition.position;
            if (direction.y > 0)
            {
                shotDirection.direction = direction.normalized;
                Singleton<EventManager>.Instance.QueueEvent(new ShootBallEvent());
            }
        }
    }
}
