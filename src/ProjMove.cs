using UnityEngine;

/// <summary>
/// Once Begin is set, flies the projectile at Speed units a second along Rotation degrees: 0 is
/// +x and negative angles turn downward.
/// </summary>
public class ProjMove : MonoBehaviour
{
    public float Speed;
    public float Rotation;
    public bool Begin;
    private Rigidbody2D _Rigidbody;

    private void Awake()
    {
        _Rigidbody = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (Begin)
        {
            Vector2 Direction;
            Direction.x = Mathf.Cos(Rotation * Mathf.Deg2Rad);
            Direction.y = Mathf.Sin(Rotation * Mathf.Deg2Rad);
            _Rigidbody.velocity = Direction * Speed;
        }
    }
}
