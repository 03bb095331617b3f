using System;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads the scene, steps it 50 times a second of game time, feeds a
/// player's input and prints once a second what the screen shows.
/// </summary>
public static class Program
{
    const int Second = 50;

    public static void Main()
    {
        UnityEngine.Random.InitState(3);
        Engine.Load(GameScene.Name, GameScene.Build);
        GameObject player = GameObject.Find("Player");
        int step = 0;
        int over = -1;
        int reloaded = -1;
        while (step < 90 * Second && (reloaded < 0 || step < reloaded + Second))
        {
            // Movement right for a stretch; a tapped jump; a held jump.
            if (step == 25) Press("Movement", InputActionPhase.Performed, new Vector2(1, 0));
            if (step == 125) Press("Movement", InputActionPhase.Canceled, null);
            if (step == 150) Press("Jump", InputActionPhase.Started, null);
            if (step == 153) Press("Jump", InputActionPhase.Canceled, null);
            if (step == 370) Press("Jump", InputActionPhase.Started, null);
            if (step == 380) Press("Jump", InputActionPhase.Performed, null);
            if (step == 400) Press("Jump", InputActionPhase.Canceled, null);
            // Two seconds after the win or the game over, Jump restarts the scene.
            if (over >= 0 && step == over + 2 * Second) Press("Jump", InputActionPhase.Started, null);

            Engine.Step();
            step++;

            GameObject current = GameObject.Find("Player");
            PlayerController pc = current.GetComponent<PlayerController>();
            if (current != player)
            {
                player = current;
                reloaded = step;
                Console.WriteLine($"t={step / (float)Second:0.00}s scene reloaded");
            }
            else if (over < 0 && (pc.PlayWin || pc.Health < 1))
            {
                over = step;
                Console.WriteLine($"t={step / (float)Second:0.00}s " + (pc.PlayWin ? "win" : "game over"));
            }
            if (step % Second == 0)
            {
                Console.WriteLine(Screen(step, pc));
            }
        }
    }

    // Raises one phase of the enabled action of that name, as a player's device would.
    public static void Press(string action, InputActionPhase phase, object value)
    {
        Engine.Raise(InputSystem.ListEnabledActions().First(a => a.name == action), phase, value);
    }

    static string Screen(int step, PlayerController pc)
    {
        GameObject enemy = GameObject.Find("Enemy");
        Animator anim = enemy.GetComponent<Animator>();
        string state = anim.GetBool("Melee Attack") ? (enemy.transform.parent == null ? "final dash" : "dashing")
            : anim.GetBool("Ranged Attack") ? "shooting" : "idle";
        return $"t={step / Second}s {GameObject.Find("DisScoreTxt").GetComponent<Text>().text} height {pc.transform.position.y + 2.5f:0.00}"
            + $" heart {GameObject.Find("Heart").GetComponent<Image>().sprite?.name} Health {pc.Health} DifPoint {pc.DifPoint}"
            + $" scroll {GameObject.Find("CameraContainer").GetComponent<CameraMovement>()._MoveVar.x}"
            + $" zoom {Camera.main.orthographicSize:0.00} slider {GameObject.Find("TimeSlider").GetComponent<Slider>().value:0.00}"
            + $" enemy {state} shots {GameObject.Find("ProjectSpawn").transform.childCount}"
            + $" map {Row(GameObject.Find("MiniMap").transform)} cover {Row(GameObject.Find("Cover").transform)}";
    }

    static string Row(Transform parent)
    {
        return string.Concat(Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).gameObject.activeSelf ? '#' : '.'));
    }
}
