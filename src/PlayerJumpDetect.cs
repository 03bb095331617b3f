using UnityEngine;

/// <summary>
/// The player's feet: marks whether they stand inside a collider tagged "Ground".
/// </summary>
public class PlayerJumpDetect : MonoBehaviour
{
    public bool canJump;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Ground"))
        {
            canJump = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Ground"))
        {
            canJump = false;
        }
    }
}
