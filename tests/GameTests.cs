// Plays the game through the example's own scenes and input lines.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine's state is static, so each test starts from Engine.Clear and the assembly runs tests
/// one at a time.
/// </summary>
public class GameTests
{
    readonly List<string> log = new List<string>();

    public GameTests()
    {
        Engine.Clear();
        // Set before Start so the title load is logged too.
        Engine.output = log.Add;
        Game.Start();
    }

    static void Play(string lines)
    {
        foreach (string line in lines.Split(';')) Game.Line(line);
    }

    /// <summary>Jump on the title screen, then a frame with nothing held.</summary>
    static void Level() => Play("jump;wait");

    static CharacterController Player => Object.FindObjectOfType<CharacterController>();
    static Vector2 Pos => Player.transform.position;
    static Vector2 Velocity => Player.GetComponent<Rigidbody2D>().velocity;
    static string Scene => SceneManager.GetActiveScene().name;
    int Count(string entry) => log.Count(e => e == entry);

    /// <summary>Plays the line frame by frame until done; returns the frames played.</summary>
    static int Until(string line, System.Func<bool> done)
    {
        int frames = 0;
        for (; !done(); frames++)
        {
            // 600 frames is ten seconds at the fixed step.
            Assert.True(frames < 600, "never done");
            Game.Line(line);
        }
        return frames;
    }

    /// <summary>Plays the line until the level reloads; returns where the player was just before.</summary>
    Vector2 UntilReload(string line)
    {
        Vector2 last = Pos;
        int loads = Count("load 1Intro");
        Until(line, () =>
        {
            if (Count("load 1Intro") > loads) return true;
            // Updated only on frames before the reload, so it holds the old player's last
            // position.
            last = Pos;
            return false;
        });
        // Every reload respawns the player at (0, 1).
        Assert.Equal(0, Pos.x, 3);
        Assert.Equal(1, Pos.y, 3);
        return last;
    }

    [Fact]
    public void TitleJumpLoadsTheLevelWithItsPlayer()
    {
        Assert.Equal("Title", Scene);
        Assert.Null(Player);
        Play("jump");
        Assert.Equal("1Intro", Scene);
        Assert.Equal(0, Pos.x, 3);
        Assert.Equal(1, Pos.y, 3);
    }

    [Fact]
    public void RunEasesInTurnsAndStopsAtTheWall()
    {
        Level();
        Play("right");
        float first = Velocity.x;
        Play("right x30");
        // The first frame's speed is above zero but under half the speed after 31 frames, so the
        // run eases in.
        Assert.InRange(first, 0.1f, Velocity.x / 2);
        // Top run speed 40 / 60 × 10, about 6.67.
        Assert.Equal(40 / 60f * 10, Velocity.x, 2);
        Assert.Equal(Velocity.x, Player.animator.GetFloat("speed"));
        Transform model = Player.transform.Find("PlayerModel");
        Play("left");
        Assert.False(Player._FacingRight);
        Assert.Equal(180, model.eulerAngles.y);
        Play("right");
        Assert.True(Player._FacingRight);
        Assert.Equal(0, model.eulerAngles.y);
        Play("left x200");
        // The step's right face at x -5 plus half the player's width of 1 gives -4.5.
        Assert.Equal(-4.5f, Pos.x, 3);
    }

    [Fact]
    public void DashIsOneBoostOnADoubleTapWithinThePeriodAndCooldown()
    {
        Level();
        Play("right;wait;right");
        Assert.Equal(1, Count("sound Dash"));
        Assert.True(Velocity.x > 40 / 60f * 10, "faster than a run");
        // Neither line dashes: the first tap pair falls inside the 1 s cooldown, and the next taps
        // are 21 frames (0.35 s) apart, beyond the 0.25 s period.
        Play("wait x5;right;wait;right");
        Play("wait x60;left;wait x20;left");
        Assert.Equal(1, Count("sound Dash"));
        Play("wait x60;left;wait;left");
        Assert.Equal(2, Count("sound Dash"));
        Assert.True(Velocity.x < -40 / 60f * 10, "faster than a run");
    }

    /// <summary>Each frame's vertical position and velocity until the player stands again.</summary>
    static List<Vector2> Flight(string line)
    {
        var frames = new List<Vector2>();
        do
        {
            Game.Line(line);
            frames.Add(new Vector2(Pos.y, Velocity.y));
        } while (Pos.y > 1.001f);
        return frames;
    }

    [Fact]
    public void JumpRisesHigherWhenHeldFallsHarderAndLands()
    {
        Level();
        Play("jump");
        Assert.Equal(10, Velocity.y, 3);
        Assert.Contains("sound jump", log);
        Assert.True(Player.animator.GetBool("isJumping"));
        List<Vector2> held = Flight("jump");
        Assert.False(Player.animator.GetBool("isJumping"));
        // Rise is the first frame's climb, fall the last full frame's drop before landing.
        float rise = held[1].y - held[0].y, fall = held[^2].y - held[^3].y;
        Assert.True(fall < 2 * rise, "falling is pulled harder than rising");
        Play("jump");
        List<Vector2> tapped = Flight("wait");
        Assert.True(held.Max(f => f.x) > tapped.Max(f => f.x) + 1, "a held jump goes higher");
    }

    [Fact]
    public void DoubleJumpOnceUntilLanding()
    {
        Level();
        Play("jump;wait x10;jump");
        // 8 is the double jump strength 0.8 times the jump speed 10.
        Assert.Equal(8, Velocity.y, 3);
        Play("wait x10;jump");
        Assert.Equal(2, Count("sound jump"));
        Flight("wait");
        Play("jump");
        Assert.Equal(3, Count("sound jump"));
    }

    [Fact]
    public void CoyoteJumpOnlyJustAfterTheLedge()
    {
        Level();
        Until("right", () => Pos.y < 1);
        // 12 frames (0.2 s) after leaving the ledge is beyond the 0.15 s forgiveness, so no jump
        // happens.
        Play("wait x12;jump");
        Assert.Equal(0, Count("log Jump"));
        UntilReload("wait");
        Until("right", () => Pos.y < 1);
        // A jump on the first frame off the ledge is still allowed.
        Play("jump");
        Assert.Equal(1, Count("log Jump"));
        Assert.Equal(10, Velocity.y, 3);
    }

    [Fact]
    public void AttackSpawnsTheHeadAndCordAndHoldsThePlayerForItsLifetime()
    {
        Level();
        Play("fire");
        Assert.Contains("sound attack", log);
        Head head = Object.FindObjectOfType<Head>();
        Play("wait x3");
        Vector2 start = Pos, at = head.transform.position;
        Assert.Equal(start.y + 0.75f, at.y, 3);
        // The head moves at attackSpeed 20 per second, so 3 frames give 1 unit.
        Assert.Equal(start.x + 20 * 3 / 60f, at.x, 2);
        Transform cord = Object.FindObjectOfType<Cord>().transform;
        // The cord spans player to head: its x scale is their distance and its centre their
        // midpoint.
        Assert.Equal(at.x - start.x, cord.localScale.x, 3);
        Assert.Equal((at.x + start.x) / 2, cord.position.x, 3);
        Play("right x20");
        Assert.Equal(start.x, Pos.x, 3);
        Assert.InRange(Until("right", () => !head), 10, 16);
        Assert.Contains("destroyed Attack", log);
        Play("right x3");
        Assert.True(Velocity.x > 0);
    }

    [Fact]
    public void AttackFacingLeftEndsAtTheWallAtOnce()
    {
        Level();
        // 30 frames left from x 0 reach the step's face at -4.5, so the head meets the step right
        // away.
        Play("left;wait x30;fire;wait x3");
        Head head = Object.FindObjectOfType<Head>();
        Assert.True(head.transform.position.x < Pos.x);
        Assert.InRange(Until("wait", () => !head), 8, 14);
        Assert.Contains("log 8", log);
        Play("left");
        Assert.True(Velocity.x < 0, "the hold ended before the cooldown");
    }

    [Fact]
    public void AttackDestroysAnEnemyAndNotInTheAir()
    {
        Level();
        Play("right x48;fire;wait x40");
        Assert.Contains("destroyed Enemy1", log);
        Assert.Null(Object.FindObjectOfType<Enemy1>());
        // An attack in the air plays no sound and spawns no head.
        Play("jump;wait x5;fire;wait");
        Assert.Equal(1, Count("sound attack"));
        Assert.Null(Object.FindObjectOfType<Head>());
    }

    [Fact]
    public void FallingOntoTheDeathFloorReloads()
    {
        Level();
        Assert.True(UntilReload("right").y < -5);
    }

    [Fact]
    public void EnemyHopsEveryWaitTimeTurningAndTouchingItReloads()
    {
        Level();
        Enemy1 enemy = Object.FindObjectOfType<Enemy1>();
        Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();
        Assert.Equal(new Vector2(-1, 4), body.velocity);
        Assert.True(enemy.facingRight);
        Play("wait x55");
        Assert.Equal(1, enemy.transform.position.y, 3);
        Assert.InRange(Until("wait", () => body.velocity.y > 0), 4, 6);
        Assert.Equal(new Vector2(0, 4), body.velocity);
        Assert.False(enemy.facingRight);
        Play("right x40;right jump x100");
        Assert.InRange(UntilReload("left").x, 13, 16);
    }

    [Fact]
    public void TurretFiresBulletsThatPassItAndEndAtTheWallOrThePlayer()
    {
        Level();
        Bullet bullet = Object.FindObjectOfType<Bullet>();
        Assert.Equal(18.5f, bullet.transform.position.x, 3);
        Play("wait x10");
        // 6 units per second from the turret's x 18.5.
        Assert.Equal(18.5f + 6 * 10 / 60f, bullet.transform.position.x, 2);
        int frames = 10 + Until("wait", () => !bullet);
        // The end wall's face is at x 24, and the bullet is 0.3 wide.
        Assert.InRange(bullet.transform.position.x, 23.8f, 24.1f);
        frames += Until("wait", () => Object.FindObjectOfType<Bullet>() != null);
        // About 90 frames apart: the turret's waitTime of 1.5 s.
        Assert.InRange(frames, 89, 91);
        Play("right x50;right jump x50;right;right jump x70");
        Assert.InRange(UntilReload("right").x, 19, 24);
        Assert.Contains("destroyed Bullet", log);
    }

    [Fact]
    public void TouchingTheTurretReloads()
    {
        Level();
        Play("right x48;fire;wait x40;right jump x40");
        // The turret's left face at 18 less half the player's width gives 17.5.
        Assert.InRange(UntilReload("right").x, 17.3f, 17.5f);
    }

    [Fact]
    public void ExitLoadsItsSceneAndAMissingSceneLeavesTheLevel()
    {
        Level();
        Exit exit = Object.FindObjectOfType<Exit>();
        exit.nextScene = "2Missing";
        Play("left jump x60;click;wait;click;wait;click;left x90");
        Assert.Equal("1Intro", Scene);
        Assert.Contains(log, e => e.StartsWith("error Scene '2Missing'"));
        exit.nextScene = "Title";
        Play("right x30;left x40");
        Assert.Equal("Title", Scene);
    }

    [Fact]
    public void DialogueStopsTimeShowsEachSentenceWithItsSoundAndFiresOnce()
    {
        Level();
        DialogueManager manager = Object.FindObjectOfType<DialogueManager>();
        // A click before the dialogue opens does nothing.
        Play("click");
        Assert.False(manager.animator.GetBool("IsOpen"));
        Assert.Null(manager.dialogText.text);
        Assert.DoesNotContain(log, e => e.StartsWith("sound"));
        Play("left jump x60");
        Assert.True(manager.animator.GetBool("IsOpen"));
        Assert.Equal(AnimatorUpdateMode.UnscaledTime, manager.animator.updateMode);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Welcome.", manager.dialogText.text);
        Assert.Contains("sound Line #1", log);
        // With time stopped, the player holds still and a jump adds no sound.
        Vector2 still = Pos;
        Play("left x10;jump");
        Assert.Equal(still, Pos);
        Assert.Equal(1, Count("sound jump"));
        Play("click");
        Assert.Equal("Jump twice to go higher.", manager.dialogText.text);
        Assert.Contains("sound Line #2", log);
        Play("wait;click;wait;click");
        Assert.Contains("sound Line #3", log);
        Assert.False(manager.animator.GetBool("IsOpen"));
        Assert.Equal(1, Time.timeScale);
        // Walking back through the trigger does not open it again.
        Play("left x40;right x25");
        Assert.False(manager.animator.GetBool("IsOpen"));
        Assert.Equal(1, Count("sound Line #1"));
    }

    [Fact]
    public void SoundEffectsPlayTheirClipsAndUnknownKeysNothing()
    {
        Play("wait");
        AudioSource source = GameObject.FindGameObjectsWithTag("SFX")[0].GetComponent<AudioSource>();
        IEnumerable<string> lines = Enumerable.Range(1, 14).Select(n => n.ToString());
        // dash plays the clip Dash; Jump and 15 play nothing.
        foreach (string key in new[] { "attack", "jump", "dash", "Jump", "15" }.Concat(lines)) SFXManager.PlaySound(key);
        Assert.Equal(new[] { "attack", "jump", "Dash" }.Concat(lines.Select(n => "Line #" + n)), source.played.Select(c => c.name));
    }

    [Fact]
    public void MusicAndSoundSurviveLoadsOnceEach()
    {
        GameObject music = GameObject.FindGameObjectsWithTag("Music").Single(), sfx = GameObject.FindGameObjectsWithTag("SFX").Single();
        Level();
        UntilReload("right");
        // A reload keeps the title's music and sound objects and adds no second copy.
        Assert.Same(music, GameObject.FindGameObjectsWithTag("Music").Single());
        Assert.Same(sfx, GameObject.FindGameObjectsWithTag("SFX").Single());
        Play("jump");
        Assert.Equal("jump", sfx.GetComponent<AudioSource>().played.Last().name);
    }
}
