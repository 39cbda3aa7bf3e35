// Plays the engine's part: builds the scenes in code on the stand-in, runs the frames and plays as the user.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Constants;
using static UnityEngine.Object;

/// <summary>
/// Drives the game without an engine: Main reads its arguments (the word autoplay, touch followed
/// by a screen x, and a size such as 1280x720), registers one builder per scene, loads the menu,
/// presses through the splash into the game, then steps frames until the game-over scene shows or
/// the clock reaches TimeLimit, and prints that scene's title. Load, Run and Frame are the stepping
/// helpers the tests also use. Frame prints one status line per newly shown scene, tracked in the
/// shared field shown. The Build methods make each scene in code, with Box giving each object a
/// sized BoxCollider2D.
/// </summary>
public static class Play
{
    public const float TimeLimit = 600;
    /// <summary>
    /// Copied into each paddle that BuildGame makes, so a rebuilt game scene keeps the setting.
    /// </summary>
    public static bool autoPlay;
    /// <summary>
    /// Name of the scene last reported by Frame; Main stops once this becomes the game-over scene.
    /// </summary>
    static string shown;

    public static void Main(string[] args)
    {
        autoPlay = args.Contains("autoplay");
        int touch = Array.IndexOf(args, "touch");
        // The first argument holding an x is the screen size: 1280x720 sets width 1280 and height
        // 720.
        var size = args.FirstOrDefault(a => a.Contains('x'))?.Split('x');
        if (size != null) (Screen.width, Screen.height) = (int.Parse(size[0]), int.Parse(size[1]));
        Register();
        Load(SCENE_MENU);
        Run(2);
        var splash = FindObjectOfType<SplashScreen>();
        splash.LoadMenu();
        splash.Play.onClick.Invoke();
        Frame();
        Input.mouseDown = true;
        // The touch is never cleared, so it is held at that x (and y 100) for the rest of the run.
        if (touch >= 0) Input.touches = [new Touch { position = new Vector2(int.Parse(args[touch + 1]), 100) }];
        while (shown != SCENE_GAMEOVER && Application.time < TimeLimit) Frame();
        Console.WriteLine(FindObjectOfType<GameOver>()?.Title.text ?? $"No end within {TimeLimit} s");
    }

    public static void Register()
    {
        Application.scenes[SCENE_MENU] = BuildMenu;
        Application.scenes[SCENE_GAME] = BuildGame;
        Application.scenes[SCENE_GAMEOVER] = BuildGameOver;
    }

    public static void Load(string scene)
    {
        // LoadLevel only takes effect at the end of a frame, so frames repeat until the requested
        // scene has been built.
        do { Application.LoadLevel(scene); Frame(); } while (Application.loadedLevelName != scene);
        // The new scene's objects get Awake, Start and a first Update here, and its status line is
        // printed.
        Frame();
    }

    public static void Run(float seconds)
    {
        // Frames until the summed deltaTime reaches the given time, about 100 frames for Run(2).
        for (float t = 0; t < seconds; t += Application.deltaTime) Frame();
    }

    // After a scene's first frame, one line of what the screen holds, since nothing is drawn.
    public static void Frame()
    {
        // Read before the frame, so a scene loaded at the end of this frame is reported only after
        // its own first frame in the next call.
        string scene = Application.loadedLevelName;
        Application.Frame();
        if (scene == shown) return;
        shown = scene;
        Console.WriteLine($"[{scene}] camera size {Camera.main?.orthographicSize}, paddle x {FindObjectOfType<Paddle>()?.transform.position.x}, "
            + $"ball x {FindObjectOfType<Ball>()?.transform.position.x}, bricks left {Brick.breakableCount}, title {FindObjectOfType<GameOver>()?.Title.text}");
    }

    static void BuildMenu()
    {
        new GameObject("Music Player").AddComponent<MusicPlayer>();
        var splash = new GameObject("Splash Screen").AddComponent<SplashScreen>();
        splash.Logo = new GameObject("Logo");
        splash.Menu = new GameObject("Menu");
        splash.Menu.SetActive(false);
        splash.Play = new GameObject("Play").AddComponent<Button>();
    }

    static void BuildGame()
    {
        var camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<GameManager>();
        new GameObject("Level Manager").AddComponent<LevelManager>();
        var explosion = new GameObject("Explosion");
        explosion.AddComponent<ParticleSystem>();
        // The template starts inactive, and Instantiate copies activeSelf, so clones made from it
        // start inactive too.
        explosion.AddComponent<Explosion>().gameObject.SetActive(false);
        new GameObject("Particles").AddComponent<ExplosionPool>().pooledObject = explosion;
        var paddle = Box("Paddle", 0, -8, 2, 0.4f).AddComponent<Paddle>();
        (paddle.minX, paddle.maxX, paddle.autoPlay) = (-6, 6, autoPlay);
        var ball = Box("Ball", 0, -7.5f, 0.3f, 0.3f);
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<AudioSource>();
        ball.AddComponent<Ball>();
        // Centres at -4.5, -1.5, 1.5 and 4.5; each brick is 2 wide, leaving gaps of 1.
        for (int i = 0; i < 4; i++) AddBrick(-4.5f + 3 * i, 5, "Breakable");
        AddBrick(0, 2, "Unbreakable");
        Box("Left Wall", -7.5f, 0, 1, 30);
        Box("Right Wall", 7.5f, 0, 1, 30);
        Box("Top Wall", 0, 10.5f, 16, 1);
        var lose = Box("Lose Collider", 0, -10.5f, 16, 1);
        // As a trigger it lets the ball in and reports OnTriggerEnter2D instead of bouncing it.
        lose.GetComponent<BoxCollider2D>().isTrigger = true;
        lose.AddComponent<LoseCollider>();
    }

    static void BuildGameOver()
    {
        var gameOver = new GameObject("Game Over").AddComponent<GameOver>();
        gameOver.PlayAgain = new GameObject("Play Again").AddComponent<Button>();
        gameOver.Menu = new GameObject("Menu").AddComponent<Button>();
        gameOver.Title = new GameObject("Title").AddComponent<Text>();
        gameOver.Particles = new GameObject("Particles").AddComponent<ParticleSystem>();
    }

    static GameObject Box(string name, float x, float y, float width, float height)
    {
        var box = new GameObject(name);
        box.transform.position = new Vector3(x, y, 0);
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }

    // Art and sounds are blank placeholders.
    static void AddBrick(float x, float y, string tag)
    {
        var box = Box("Brick", x, y, 2, 0.6f);
        box.tag = tag;
        box.AddComponent<SpriteRenderer>().sprite = new Sprite();
        var brick = box.AddComponent<Brick>();
        (brick.crack, brick.hitSprites) = (new AudioClip(), [new Sprite()]);
    }
}
