/*
 * Checks the game's rules end to end on the scene that GameScene builds. The tests drive it only
 * through Engine.Step and Program.Press, then read components, positions and UI values. Each test
 * begins with Load, which rebuilds the scene and runs one step. Helpers move objects onto or off
 * the player to raise trigger enters, and StepUntil bounds each wait so that a rule that never
 * fires fails instead of hanging.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, run on the scene that the example builds, stepped and fed input as
/// the engine would.
/// </summary>
public class GameTests
{
    static GameObject Find(string name) => GameObject.Find(name);
    static PlayerController Player => Find("Player").GetComponent<PlayerController>();
    static EnemyAi Enemy => Find("Enemy").GetComponent<EnemyAi>();
    /// <summary>
    /// At y 50 this lies above every box in the scene, whose highest, the blocks and probes, sit at
    /// y 10, so an object moved here touches nothing.
    /// </summary>
    static Vector3 Far => new Vector3(0, 50, 0);

    static void Load()
    {
        Engine.Load(GameScene.Name, GameScene.Build);
        // This step runs every script's Start, which Engine.Step calls before the first
        // FixedUpdate, so each test starts on a started scene.
        Engine.Step();
    }

    static void Steps(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Step();
        }
    }

    // Steps until done holds, failing after limit steps; returns the steps taken.
    static int StepUntil(Func<bool> done, int limit = 500)
    {
        int n = 0;
        while (!done())
        {
            // The check comes before each step: a done that is already true returns 0, exactly
            // limit steps are allowed, and one more fails.
            Assert.True(n++ < limit, "timed out");
            Engine.Step();
        }
        return n;
    }

    static void PutOnPlayer(GameObject o)
    {
        o.transform.position = Find("Player").transform.position;
    }

    // Takes the object off the player for some steps and puts it back, so that it enters anew.
    static void PutBackOnPlayer(GameObject o, int away)
    {
        o.transform.position = Far;
        // After at least one step away, the pair leaves the engine's touching set, so the return
        // raises OnTriggerEnter2D again.
        Steps(away);
        PutOnPlayer(o);
    }

    // The camera container's speed over ten steps.
    static float Scroll()
    {
        float x = Find("CameraContainer").transform.position.x;
        Steps(10);
        // The distance is over 10 × 0.02 = 0.2 s, so 1.2 units moved reads as 6.
        return (Find("CameraContainer").transform.position.x - x) / (10 * Time.deltaTime);
    }

    [Fact]
    public void ScrollRisesWithDifficultyAndTheLockAndStopsUnderTheCover()
    {
        Load();
        Assert.Equal(6f, Scroll(), 2);
        Player.DifPoint = 2;
        Assert.Equal(9f, Scroll(), 2);
        Player.camLock = true;
        Assert.Equal(13f, Scroll(), 2);
        // Setting the hitbox's Health directly tests the stop without any hit.
        Find("DinoHitBox").GetComponent<HitDetect>().Health = 0;
        Assert.Equal(0f, Scroll(), 2);
    }

    [Fact]
    public void HeldMovementRunsAheadOfTheScrollAndTheEdgePullsBack()
    {
        Load();
        Rigidbody2D body = Find("Player").GetComponent<Rigidbody2D>();
        Program.Press("Movement", InputActionPhase.Performed, new Vector2(1, 0));
        Steps(1);
        Assert.Equal(0.06f, Player.incMove, 4);
        Steps(17);
        Assert.Equal(1f, Player.incMove);
        // The 6 is the scroll at no points and the 4 comes from the held input at full incMove.
        Assert.Equal(6f + 4f, body.velocity.x, 3);
        // The player reads the scroll speed of the step before.
        Player.DifPoint = 2;
        Steps(2);
        Assert.Equal(9f + 4f + 3f, body.velocity.x, 3);

        Program.Press("Movement", InputActionPhase.Performed, new Vector2(-1, 0));
        Steps(1);
        Assert.Equal(-1f, body.transform.localScale.x);
        Program.Press("Movement", InputActionPhase.Canceled, null);
        Steps(1);
        // With the input cancelled, the player keeps only the scroll speed of 9.
        Assert.Equal(9f, body.velocity.x, 3);

        // 7 units right of the camera, 0.75 of the last speed is taken back.
        body.transform.position = Find("CameraContainer").transform.position + new Vector3(7, -2.5f, 0);
        Steps(1);
        // 9 − 6.75 = 2.25.
        Assert.Equal(9f - 0.75f * 9f, body.velocity.x, 2);
    }

    // Presses Jump, lets it go after a Performed or at once, and returns the height reached
    // before landing.
    static float Jump(bool hold)
    {
        Transform player = Find("Player").transform;
        float ground = player.position.y;
        float top = ground;
        Program.Press("Jump", InputActionPhase.Started, null);
        Steps(1);
        if (hold)
        {
            Program.Press("Jump", InputActionPhase.Performed, null);
        }
        Program.Press("Jump", InputActionPhase.Canceled, null);
        // Keeps the highest y seen, stopping once the feet report ground and the player is within
        // 0.01 of the start height.
        StepUntil(() =>
        {
            top = Math.Max(top, player.position.y);
            return Player.CanJump && player.position.y <= ground + 0.01f;
        });
        return top - ground;
    }

    [Fact]
    public void JumpLiftsFromTheGroundOnlyAndATapRisesHigherThanAHold()
    {
        Load();
        Steps(1);
        float hold = Jump(true);
        Assert.True(hold > 0.5f);
        float tap = Jump(false);
        Assert.True(tap > hold);

        Rigidbody2D body = Find("Player").GetComponent<Rigidbody2D>();
        // Both phases at once start a rise. A Started pressed five steps later in mid-air must
        // give no lift, so gravity keeps lowering the velocity.
        Program.Press("Jump", InputActionPhase.Started, null);
        Program.Press("Jump", InputActionPhase.Performed, null);
        Steps(5);
        float rising = body.velocity.y;
        Program.Press("Jump", InputActionPhase.Started, null);
        Steps(1);
        Assert.True(body.velocity.y < rising);
    }

    [Fact]
    public void PickupRaisesDifPointOnceAndAnotherWithin20StepsIsIgnored()
    {
        Load();
        Steps(21);
        GameObject first = Find("DifBar");
        PutOnPlayer(first);
        Steps(1);
        Assert.Equal(1f, Player.DifPoint);
        Assert.False(first.activeSelf);

        // The first bar is now inactive, and Unity's GameObject.Find skips inactive objects, so
        // this gives the other bar.
        GameObject second = Find("DifBar");
        PutOnPlayer(second);
        Steps(1);
        Assert.Equal(1f, Player.DifPoint);
        Assert.True(second.activeSelf);
        // The repeat touch lands 1 + 20 + 1 = 22 steps after the pickup, past the 20-step window.
        PutBackOnPlayer(second, 20);
        Steps(1);
        Assert.Equal(2f, Player.DifPoint);
    }

    [Fact]
    public void HitObstacleBlinksAtWideningGapsAndGoesAfterTheTenthAndAnotherWithin10StepsIsIgnored()
    {
        Load();
        Steps(10);
        GameObject obstacle = Find("Obstacle");
        // A copy made far off; it meets the player one step after the first hit, inside the
        // 10-step window, and so stays enabled and uncollided.
        GameObject second = UnityEngine.Object.Instantiate(obstacle, Far, Quaternion.identity);
        PutOnPlayer(obstacle);
        Steps(1);
        Assert.False(obstacle.GetComponent<BoxCollider2D>().enabled);
        PutOnPlayer(second);
        Steps(1);
        Assert.True(second.GetComponent<BoxCollider2D>().enabled);
        Assert.False(second.GetComponent<ObstacleCollide>().Collided);

        // The sprite toggles after 61, 71, 81... updates counted from the hit.
        SpriteRenderer sprite = obstacle.GetComponent<SpriteRenderer>();
        Steps(58);
        Assert.True(sprite.enabled);
        Steps(1);
        Assert.False(sprite.enabled);
        Steps(70);
        Assert.False(sprite.enabled);
        Steps(1);
        Assert.True(sprite.enabled);
        // The tenth toggle falls at 61 + 71 + … + 151 = 1060 updates from the hit, and 1 + 1 + 58
        // + 1 + 70 + 1 + 927 + 1 steps reach exactly that, so the object goes inactive on the last
        // step.
        Steps(927);
        Assert.True(obstacle.activeSelf);
        Steps(1);
        Assert.False(obstacle.activeSelf);
    }

    [Fact]
    public void RampGlidesToItsTargetLocksAndZoomsTheCameraAndItsEndUndoesThat()
    {
        Load();
        Transform player = Find("Player").transform;
        // The children move with the ramp, which puts RampTrig, 2 units left of the ramp, on the
        // player. RampEnd is sent Far so that it cannot end the ramp early.
        Find("Ramp").transform.position = player.position + new Vector3(2, 0, 0);
        Transform end = Find("RampEnd").transform;
        end.position = Far;
        Steps(2);
        Assert.False(Enemy.enabled);
        StepUntil(() => Player.camLock);
        Vector3 target = Find("RampTop").transform.position;
        Assert.True(Math.Abs(player.position.x - target.x) < 1 && player.position.y > -2.5f + 0.2f);

        Steps(50);
        Assert.False(Find("Main Camera").GetComponent<PixelPerfectCamera>().enabled);
        Assert.Equal(2f, Camera.main.orthographicSize, 1);
        Assert.Equal(0.1f, Find("TimeSlider").GetComponent<Slider>().value, 1);

        // The end undoes the lock and re-enables the enemy within two steps; the zoom and the
        // slider need the following 60 steps to return.
        end.position = player.position;
        Steps(2);
        Assert.False(Player.camLock);
        Assert.True(Enemy.enabled);
        Steps(60);
        Assert.True(Find("Main Camera").GetComponent<PixelPerfectCamera>().enabled);
        Assert.Equal(4.5f, Camera.main.orthographicSize, 3);
        Assert.Equal(1f, Find("TimeSlider").GetComponent<Slider>().value, 3);
    }

    [Fact]
    public void EnemyHitsCostAHalfHeartOutsideTheIFramesAndTheDeathBoxKills()
    {
        Load();
        GameObject enemy = Find("Enemy");
        // Health starts at 2, as the restart test shows, so one hit leaves 1, a half heart.
        PutOnPlayer(enemy);
        Steps(2);
        Assert.Equal(1, Player.Health);
        Assert.Equal("h_Half", Find("Heart").GetComponent<Image>().sprite.name);
        Assert.True(Player.iFrames > 0);
        SpriteRenderer sprite = Find("Player").GetComponent<SpriteRenderer>();
        // The player's sprite is off 11 steps after the hit and on again 10 steps later.
        Steps(9);
        Assert.False(sprite.enabled);
        Steps(10);
        Assert.True(sprite.enabled);

        PutBackOnPlayer(enemy, 1);
        Steps(2);
        Assert.Equal(1, Player.Health);
        Player.iFrames = 0;
        // With iFrames cleared, the next hit takes the last point; the hit before it, made during
        // iFrames, cost nothing.
        PutBackOnPlayer(enemy, 1);
        Steps(2);
        Assert.Equal(0, Player.Health);
        Assert.Equal("h_Empty", Find("Heart").GetComponent<Image>().sprite.name);

        Load();
        PutOnPlayer(Find("Enemy"));
        Steps(1);
        Assert.True(Player.iFrames > 0);
        // The DeathBox kills while iFrames are still running.
        Find("DinoHitBox").transform.position = Find("DeathBox").transform.position;
        Steps(2);
        Assert.Equal(0, Player.Health);
    }

    [Fact]
    public void GameOverStopsTheScrollShowsTheCoverInTurnAndJumpRestarts()
    {
        Load();
        GameObject player = Find("Player");
        Find("DinoHitBox").GetComponent<HitDetect>().Health = 0;
        Assert.Equal(0f, Scroll());
        Assert.True(Player.CoverShow);

        // Children 0 to 4 show from 1.8 s, half a second apart; then child 5 blinks every 2 s.
        Transform cover = Find("Cover").transform;
        // Starts at 10 because the Scroll call above already took 10 steps since Health was set to
        // 0.
        int steps = 10;
        for (int i = 0; i < 5; i++)
        {
            steps += StepUntil(() => cover.GetChild(i).gameObject.activeSelf);
            // Child i shows at 1.8 + 0.5·i s, within 0.05 s; child 2, for example, shows at 2.8 s,
            // which is step 140.
            Assert.InRange(steps * Time.deltaTime, 1.75f + 0.5f * i, 1.85f + 0.5f * i);
        }
        steps += StepUntil(() => cover.GetChild(5).gameObject.activeSelf);
        Assert.InRange(steps * Time.deltaTime, 5.95f, 6.05f);
        steps += StepUntil(() => !cover.GetChild(5).gameObject.activeSelf);
        Assert.InRange(steps * Time.deltaTime, 7.95f, 8.05f);

        Program.Press("Jump", InputActionPhase.Started, null);
        // Engine.Step loads a requested scene only at the end of a step, so two steps leave room
        // for the restart.
        Steps(2);
        Assert.NotSame(player, Find("Player"));
        Assert.Equal(2, Player.Health);
        Assert.InRange(Find("Player").transform.position.x, -1f, 1f);
    }

    [Fact]
    public void WinBoxWinsShowsTheCoverAndJumpRestarts()
    {
        Load();
        GameObject player = Find("Player");
        PutOnPlayer(Find("WinBox"));
        Steps(2);
        Assert.True(Player.PlayWin);
        Assert.True(Player.CoverShow);
        Program.Press("Jump", InputActionPhase.Started, null);
        Steps(2);
        Assert.NotSame(player, Find("Player"));
        Assert.False(Player.PlayWin);
    }

    [Fact]
    public void DistanceShowsWholeMetresCutTowardZero()
    {
        Load();
        Transform player = Find("Player").transform;
        Text text = Find("DisScoreTxt").GetComponent<Text>();
        // 12.9 gives 12 and -0.5 gives 0, not -1, so the value is truncated, not floored.
        player.position = new Vector3(12.9f, -2.5f, 0);
        Steps(1);
        Assert.Equal("12m", text.text);
        player.position = new Vector3(-0.5f, -2.5f, 0);
        Steps(1);
        Assert.Equal("0m", text.text);
    }

    [Fact]
    public void MinimapLightsTheIconOfTheProbeOverABlockAndTheProbesFollowTheCameraInWholeUnits()
    {
        Load();
        Find("CameraContainer").transform.position = new Vector3(-3.7f, 0, 0);
        Steps(1);
        Transform probes = Find("MapProbes").transform;
        // A container at -3.7 puts the probes at -3.
        Assert.Equal(-3f, probes.position.x);

        Transform map = Find("MiniMap").transform;
        GameObject block = Find("Block");
        // Probe 4 is a unit away from the block, past the 0.75 that Overlaps needs with a 0.5 box
        // and a 1-unit block, so only icon 5 lights.
        block.transform.position = probes.GetChild(5).position;
        Steps(2);
        Assert.True(map.GetChild(5).gameObject.activeSelf);
        Assert.False(map.GetChild(4).gameObject.activeSelf);
        block.transform.position = Far;
        Steps(2);
        Assert.False(map.GetChild(5).gameObject.activeSelf);
    }

    /// <summary>
    /// Passes when the object is within 1 unit of the named box on both axes; the failure message
    /// names the box.
    /// </summary>
    static void AssertOn(Transform o, string box)
    {
        Vector3 at = Find(box).transform.position;
        Assert.True(Math.Abs(o.position.x - at.x) < 1 && Math.Abs(o.position.y - at.y) < 1, box);
    }

    [Fact]
    public void DashGoesThroughItsBoxesPausesAndEndsAtTheBaseWhileTheRowStopsFollowing()
    {
        Load();
        EnemyAi ai = Enemy;
        Transform player = Find("Player").transform;
        Transform row = Find("DashRow").transform;
        Player.DifPoint = 1;
        ai.Idle = false;
        // Setting the fields starts the dash at once instead of waiting for the AI to choose it.
        ai.startDash = true;
        StepUntil(() => ai.dashPhase1);
        AssertOn(ai.transform, "CamDLTrigBox");

        // The player rises by 2 mid-dash; the row must stay at -2.5 until the dash ends and match
        // the player one step after.
        player.position = player.position + new Vector3(0, 2, 0);
        // The pause between phase 1 and phase 2 lasts 19 to 21 steps, about 0.4 s.
        Assert.InRange(StepUntil(() => ai.dashPhase2), 19, 21);
        Assert.Equal(-2.5f, row.position.y, 3);
        StepUntil(() => ai.dashPhase3);
        AssertOn(ai.transform, "CamULTrigBox");
        StepUntil(() => !ai.Dashing);
        AssertOn(ai.transform, "EnemyBasePosition");
        Steps(1);
        Assert.Equal(player.position.y, row.position.y, 1);
    }

    [Fact]
    public void VolleyFiresNamedShotsAcrossTheFanAtTheirSpeedAndTheEnemyIdlesAfter()
    {
        Load();
        EnemyAi ai = Enemy;
        Player.DifPoint = 2;
        // No pickup on the way; one cycle of three shots.
        Find("DifBar").SetActive(false);
        Find("DifBar").SetActive(false);
        // Reseeding makes the AI's random choices repeat from run to run.
        UnityEngine.Random.InitState(3);
        ai.Idle = false;
        ai.startShoot = true;
        Transform spawn = Find("ProjectSpawn").transform;
        StepUntil(() => spawn.childCount == 3);
        Steps(1);
        // The scroll at 2 points is 9.
        float speed = ai.ProjSpeed + 1.5f * 2 + 9f;
        float[] angles = { -15, -45, -75 };
        for (int i = 0; i < 3; i++)
        {
            Transform shot = spawn.GetChild(i);
            Assert.Equal("1" + (i + 1), shot.name);
            Assert.Equal(angles[i], shot.GetComponent<ProjMove>().Rotation);
            Vector2 velocity = shot.GetComponent<Rigidbody2D>().velocity;
            Assert.Equal(speed * Math.Cos(angles[i] * Math.PI / 180), velocity.x, 3);
            Assert.Equal(speed * Math.Sin(angles[i] * Math.PI / 180), velocity.y, 3);
        }
        StepUntil(() => ai.Idle);
        Assert.False(ai.GetComponent<Animator>().GetBool("Ranged Attack"));
    }

    [Fact]
    public void AboveFourPointsTheFinalDashLeavesItsParentAndFollowsThePlayerUntilItsBox()
    {
        Load();
        EnemyAi ai = Enemy;
        Transform enemy = ai.transform;
        Transform player = Find("Player").transform;
        Player.DifPoint = 5;
        // Above four points the AI sets startDash by itself within one step.
        Steps(1);
        Assert.True(ai.startDash);
        StepUntil(() => enemy.parent == null);
        AssertOn(enemy, "CamDLTrigBox");
        player.position = player.position + new Vector3(0, 2, 0);
        Steps(1);
        Assert.Equal(player.position.y, enemy.position.y, 1);

        // The FinalDashBox on the enemy ends the dash: the melee flag drops, and the enemy stops
        // tracking the player, who is then raised by 1.
        Find("FinalDashBox").transform.position = enemy.position;
        Steps(1);
        Assert.False(ai.GetComponent<Animator>().GetBool("Melee Attack"));
        float y = enemy.position.y;
        player.position = player.position + new Vector3(0, 1, 0);
        Steps(1);
        Assert.Equal(y, enemy.position.y, 3);
    }
}
