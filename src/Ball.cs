/*
 * Launches a ball by setting its Rigidbody2D velocity along shotDirection.direction.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public int speed;
    [SerializeField] ShotDirection shotDirection;
    Rigidbody2D _rigidbody;

    private float playerSpeed = 0.0f;
    void OnEnable()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
    }

    public void Shoot()
    {
        if (_rigidbody == null)
        {
            _rigidbody = GetComponent<Rigidbody2D>();
        }
        // The bonus is a fraction of base speed: speed 10 with playerSpeed 0.2 gives 12 times the
        // direction vector.
        _rigidbody.velocity = shotDirection.direction * (speed + (speed * playerSpeed));
    }

    public void SetSpeed(float _speed)
    {
        playerSpeed = _speed;
    }
    
}
