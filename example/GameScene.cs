/*
 * Builds the Game scene as a plain tree of objects. Make names, tags, places and parents each
 * object, Box adds a sized solid or trigger box, and Set writes private fields by reflection.
 * Build is the builder passed to Engine.Load, which calls Awake and OnEnable on active scripts
 * only after Build returns, so a script can look up objects made later in this method. The
 * projectile alone is taken back out of the scene by KeepAsPrefab.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the game's scene holds: every object that the scripts look up, with the
/// components, tags, boxes and inspector values that Unity's loader would set. The camera's view
/// is 16 by 9 units around the CameraContainer; the ground's top is at y -3.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// The key under which Engine.Load stores Build; a LoadScene of this name makes Engine.Step
    /// rebuild the scene at the end of the step.
    /// </summary>
    public const string Name = "Game";

    public static void Build()
    {
        // The player: a held jump rises about a unit.
        GameObject player = Make("Player", "Player", 0, -2.5f, null);
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        // Gravity pulls at 9.81 × 0.8 = 7.848 units/s²; in Simulate the mass divides only forces
        // added through AddForce, not gravity.
        body.mass = 6f;
        body.gravityScale = 0.8f;
        // A solid box, because Simulate sets only bodies with a non-trigger box on top of the
        // ground; as a trigger the player would fall through.
        Box(player, 1, 1, false);
        player.AddComponent<SpriteRenderer>();
        Animator playerAnim = player.AddComponent<Animator>();
        Set(player.AddComponent<PlayerController>(), "PlayerAnimCon", playerAnim);
        player.AddComponent<DistanceTracker>();
        // At world y -3.05 this 0.1-tall box crosses the ground's top at -3: its centre is 0.45
        // from the ground's centre at -3.5, under the 0.55 that Overlaps needs, so it touches the
        // ground while the player stands.
        GameObject feet = Make("Feet", "Untagged", 0, -3.05f, player.transform);
        Box(feet, 0.8f, 0.1f, true);
        feet.AddComponent<PlayerJumpDetect>();
        // As children of the player, this box and the feet share its Rigidbody2D through BodyOf,
        // so Simulate never pairs them with the player's own box.
        GameObject hitBox = Make("DinoHitBox", "Untagged", 0, -2.5f, player.transform);
        Box(hitBox, 0.8f, 0.8f, true);
        hitBox.AddComponent<HitDetect>();
        Box(Make("DeathBox", "DeathBox", 0, -4.5f, null), 1, 1, true);

        // The camera and the boxes that scroll with it.
        GameObject container = Make("CameraContainer", "Untagged", 0, 0, null);
        // With gravity 0 and no box, Simulate moves the container only by its velocity.
        container.AddComponent<Rigidbody2D>().gravityScale = 0;
        container.AddComponent<CameraMovement>();
        GameObject cam = Make("Main Camera", "MainCamera", 0, 0, container.transform);
        // Half of the 9-unit view height.
        cam.AddComponent<Camera>().orthographicSize = 4.5f;
        cam.AddComponent<PixelPerfectCamera>();
        cam.AddComponent<CamFX>();
        Box(Make("CamURTrigBox", "CURTB", 6.5f, 3.5f, container.transform), 1, 1, true);
        Box(Make("CamULTrigBox", "Untagged", -4f, 3.5f, container.transform), 1, 1, true);
        // The two lower corner boxes hang under this row and move with it, while the upper ones
        // stay with the container.
        GameObject row = Make("DashRow", "Untagged", 0, -2.5f, container.transform);
        row.AddComponent<MatchPlayerY>();
        Box(Make("CamDLTrigBox", "Untagged", -5f, -2.5f, row.transform), 1, 1, true);
        Box(Make("CamDRTrigBox", "CDRTB", 6f, -2.5f, row.transform), 1, 1, true);
        Box(Make("EnemyBasePosition", "EnBasePos", -6.5f, 2f, container.transform), 1, 1, true);
        Box(Make("FinalDashBox", "FinDashBox", 3f, 0, container.transform), 1, 9, true);

        // The wizard and its projectile, kept as a prefab.
        GameObject projectile = Make("WizardProjectile", "Enemy", 0, 0, null);
        projectile.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(projectile, 0.4f, 0.4f, true);
        projectile.AddComponent<ProjMove>();
        // Removed from the engine's lists, so it gets no Awake, OnEnable or steps and serves only
        // as the template held in ai.Projectile.
        Engine.KeepAsPrefab(projectile);
        GameObject enemy = Make("Enemy", "Enemy", -6.5f, 2f, Make("EnemyHolder", "Untagged", -6.5f, 2f, null).transform);
        enemy.AddComponent<Rigidbody2D>().gravityScale = 0;
        // A trigger box, so Simulate never sets the enemy down on the ground.
        Box(enemy, 1, 1, true);
        Animator enemyAnim = enemy.AddComponent<Animator>();
        EnemyAi ai = enemy.AddComponent<EnemyAi>();
        // EnemyAnimCon is private and needs Set; public fields such as Projectile are assigned
        // directly.
        Set(ai, "EnemyAnimCon", enemyAnim);
        ai.Projectile = projectile;
        ai.ProjSpeed = 4;
        // Shots become children of this object, and Program and the tests count them through
        // childCount.
        Make("ProjectSpawn", "Untagged", -6f, 1.7f, enemy.transform);

        // The screen.
        Make("TimeSlider", "Untagged", 0, 0, null).AddComponent<Slider>().value = 1;
        Make("DisScoreTxt", "Untagged", 0, 0, null).AddComponent<Text>();
        GameObject heart = Make("Heart", "Untagged", 0, 0, null);
        heart.AddComponent<Image>();
        HeartUpdate hearts = heart.AddComponent<HeartUpdate>();
        // The names let Program and the tests tell which sprite the Heart's Image shows.
        hearts.h_Empty = new Sprite { name = "h_Empty" };
        hearts.h_Half = new Sprite { name = "h_Half" };
        hearts.h_Full = new Sprite { name = "h_Full" };
        GameObject cover = Make("Cover", "Untagged", 0, 0, null);
        cover.AddComponent<Fired>();
        for (int i = 0; i < 6; i++)
        {
            Make("CoverPart" + i, "Untagged", 0, 0, cover.transform).SetActive(false);
        }
        GameObject map = Make("MiniMap", "Untagged", 0, 0, null);
        GameObject probes = Make("MapProbes", "Untagged", 0, 10, null);
        probes.AddComponent<MiniMap>();
        // Icon i and Probe i share an index, so a probe at child i stands for the icon at child i.
        // Probes sit a whole unit apart at y 10, the height of the Blocks. With 0.5 boxes against
        // 1-unit blocks, Overlaps needs |dx| < 0.75, so a block on a whole x meets only one probe.
        for (int i = 0; i < 28; i++)
        {
            Make("Icon" + i, "Untagged", 0, 0, map.transform).SetActive(false);
            GameObject probe = Make("Probe" + i, "Untagged", i, 10, probes.transform);
            Box(probe, 0.5f, 0.5f, true);
            probe.AddComponent<MapColDetect>();
        }

        // A short level.
        Box(Make("Ground", "Ground", 90, -3.5f, null), 220, 1, false);
        foreach (int x in new[] { 20, 21, 40, 60, 100 })
        {
            Box(Make("Block", "Front", x, 10, null), 1, 1, true);
        }
        Box(Make("DifBar", "DifBar", 12, -2.5f, null), 1, 1, true);
        Box(Make("DifBar", "DifBar", 44, -2.5f, null), 1, 1, true);
        GameObject obstacle = Make("Obstacle", "Obstacle", 56, -2.5f, null);
        Box(obstacle, 1, 1, true);
        obstacle.AddComponent<SpriteRenderer>();
        obstacle.AddComponent<ObstacleCollide>();
        GameObject ramp = Make("Ramp", "Untagged", 80, -2.5f, null);
        Make("RampTop", "Untagged", 82, -1.5f, ramp.transform);
        Box(Make("RampTrig", "RampTrig", 78, -2.5f, ramp.transform), 1, 2, true);
        Box(Make("RampBase", "RampBase", 82, -1.5f, ramp.transform), 1, 1, true);
        Box(Make("RampEnd", "RampEnd", 88, -2f, ramp.transform), 1, 3, true);
        Box(Make("WinBox", "WinBox", 140, 0, null), 1, 9, true);
    }

    static GameObject Make(string name, string tag, float x, float y, Transform parent)
    {
        GameObject o = new GameObject(name);
        o.tag = tag;
        o.transform.position = new Vector2(x, y);
        o.transform.parent = parent;
        return o;
    }

    /// <summary>
    /// A non-trigger box without a Rigidbody2D is what Simulate stands a falling body on.
    /// </summary>
    static void Box(GameObject o, float width, float height, bool trigger)
    {
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    // Sets a private [SerializeField] field, as Unity's loader does.
    static void Set(object script, string field, object value)
    {
        // Only instance fields declared non-public on the script's own type are found. A wrong
        // name makes GetField return null, and SetValue then throws NullReferenceException.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
