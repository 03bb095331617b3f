using UnityEngine.InputSystem;

/// <summary>
/// The game's actions, as Unity's Input System generates them: the Gameplay map holds Movement
/// (a Vector2 value) and Jump (a button).
/// </summary>
public class PlayerInputs
{
    public GameplayActions Gameplay = new GameplayActions();

    public void Enable()
    {
        Gameplay.Movement.Enable();
        Gameplay.Jump.Enable();
    }

    public void Disable()
    {
        Gameplay.Movement.Disable();
        Gameplay.Jump.Disable();
    }

    public class GameplayActions
    {
        public InputAction Movement = new InputAction("Movement");
        public InputAction Jump = new InputAction("Jump");
    }
}
