// The start: a console host for the game's scripts on the UnityEngine stand-in. It builds the two
// scenes in code, reads typed input lines and runs frames at a fixed 1/60 s step.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    public const string Title = "Title", Level = "1Intro";
    static string panel;

    public static void Main()
    {
        Engine.output = System.Console.WriteLine;
        Start();
        for (string line; (line = System.Console.ReadLine()) != null;)
            System.Console.WriteLine(Line(line));
    }

    /// <summary>Registers the scenes and loads the title scene.</summary>
    public static void Start()
    {
        Engine.scenes[Title] = BuildTitle;
        Engine.scenes[Level] = BuildLevel;
        SceneManager.LoadScene(Title);
        Engine.EndFrame();
        panel = Panel();
    }

    /// <summary>
    /// One input line: the words held (left, right, jump, fire, click; wait holds nothing) and an
    /// optional xN to hold them for N frames. Returns the status after the last frame.
    /// </summary>
    public static string Line(string line)
    {
        var held = new HashSet<string>();
        int frames = 1;
        foreach (string word in line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
            if (word[0] == 'x' && int.TryParse(word.Substring(1), out int n)) frames = n;
            else if (word != "wait") held.Add(word);
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(held);
            string now = Panel();
            if (now != panel) Engine.output(panel = now);
        }
        CharacterController player = Object.FindObjectOfType<CharacterController>();
        string status = $"frame {Engine.frame} {SceneManager.GetActiveScene().name}";
        if (player == null) return status;
        return status + $" pos {(Vector2)player.transform.position} vel {player.GetComponent<Rigidbody2D>().velocity} facing {(player._FacingRight ? "right" : "left")}";
    }

    static string Panel()
    {
        DialogueManager manager = Object.FindObjectOfType<DialogueManager>();
        return manager != null && manager.animator.GetBool("IsOpen") ? "dialogue: " + manager.dialogText.text : "dialogue closed";
    }

    /// <summary>Every scene holds the sound effects and the music; the first ones stay.</summary>
    static void Keepers()
    {
        var sfx = new GameObject("SFX") { tag = "SFX" };
        sfx.AddComponent<AudioSource>();
        sfx.AddComponent<SFXManager>();
        new GameObject("Music") { tag = "Music" }.AddComponent<DontDestroyMusic>();
    }

    static void BuildTitle()
    {
        Keepers();
        new GameObject("Title").AddComponent<Test>();
    }

    static GameObject Box(string name, float x, float y, float width, float height, int layer = 0, bool trigger = false, GameObject parent = null, bool prefab = false)
    {
        var g = new GameObject(name, parent, prefab) { layer = layer };
        g.transform.position = new Vector3(x, y);
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return g;
    }

    /// <summary>Sets a serialized field, as a scene's data does.</summary>
    static void Set(Component c, string field, object value) =>
        c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, value);

    /// <summary>
    /// The ground's top is y = 0 and the player spawns at x = 0. Left: a step 3 high (x -16 to -5)
    /// with the dialogue near its edge and the exit at its far end. Right: a gap (x 6 to 9) over the
    /// death floor, a low wall (x 11 to 12), the hopping enemy, the turret firing right at x 18.5,
    /// and the end wall at x 24.
    /// </summary>
    static void BuildLevel()
    {
        Keepers();
        Box("Ground", -5, -0.5f, 22, 1, 8);
        Box("Ground", 19.5f, -0.5f, 21, 1, 8);
        Box("Step", -10.5f, 1.5f, 11, 3, 8);
        Box("Wall", -16.5f, 5, 1, 10, 8);
        Box("Wall", 24.5f, 5, 1, 10, 8);
        Box("LowWall", 11.5f, 0.6f, 1, 1.2f, 8);
        Box("DeathFloor", 7.5f, -7.5f, 5, 1, 0, true).AddComponent<DeathFloor>();
        Box("Exit", -13.5f, 4, 1, 2, 0, true).AddComponent<Exit>().nextScene = Title;
        Box("DialogueTrigger", -6, 5, 2, 4, 0, true).AddComponent<DialogueTrigger>().dialogue = new Dialogue
        {
            sentences = new[] { "Welcome.", "Jump twice to go higher.", "Mind the turret." },
            soundClipNames = new[] { "1", "2", "3" }
        };
        var panelObject = new GameObject("DialogueManager");
        var manager = panelObject.AddComponent<DialogueManager>();
        manager.dialogText = panelObject.AddComponent<Text>();
        manager.animator = panelObject.AddComponent<Animator>();

        GameObject hopper = Box("Enemy1", 14, 1, 1, 2, 9);
        hopper.AddComponent<Rigidbody2D>();
        var enemy = hopper.AddComponent<Enemy1>();
        enemy.jumpStrength = 4;
        enemy.speed = 1;

        GameObject bullet = Box("Bullet", 0, 0, 0.3f, 0.3f, 0, true, null, true);
        bullet.AddComponent<Bullet>().speed = 6;
        var turret = Box("Enemy2", 18.5f, 0.5f, 1, 1, 9).AddComponent<Enemy2>();
        turret.bullet = bullet;
        turret.facingRight = true;
        turret.waitTime = 1.5f;

        var attack = new GameObject("Attack", null, true);
        GameObject head = Box("Head", 0, 0, 0.5f, 0.5f, 0, true, attack);
        head.AddComponent<MeshRenderer>();
        head.AddComponent<Head>().attackSpeed = 20;
        new GameObject("Coil", attack).AddComponent<Cord>().AttackHead = head;

        GameObject player = Box("Player", 0, 1, 1, 2);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        new GameObject("PlayerModel", player);
        var animator = player.AddComponent<Animator>();
        var controller = player.AddComponent<CharacterController>();
        controller.dash = true;
        controller.doubleJump = true;
        controller.AttackPrefab = attack;
        controller.animator = animator;
        Set(controller, "_PlatformLayer", (LayerMask)(1 << 8));
        Set(controller, "_JumpForgiveness", 0.15f);
        Set(controller, "_DoubleJumpStrength", 0.8f);
        Set(controller, "_DoubleTapPeriod", 0.25f);
        Set(controller, "_DashCooldown", 1f);
        Set(controller, "_DashDistance", 40f);
        Set(controller, "_AttackCooldown", 0.6f);
    }
}
