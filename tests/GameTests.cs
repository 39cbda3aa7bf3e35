// The jobs, through the example's scenes and the stand-in's frames; its state is global: one test at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Constants;
using static Play;
using static UnityEngine.Object;

public class GameTests
{
    /// <summary>
    /// Runs before each test: builders are registered again, held touches are cleared and the
    /// screen is reset to 720 by 1280, so a test that changed them does not affect the next.
    /// </summary>
    public GameTests()
    {
        Register();
        Input.touches = [];
        (Screen.width, Screen.height) = (720, 1280);
    }

    /// <summary>
    /// The click lasts one frame, and in that frame the game launches the ball.
    /// </summary>
    static Ball Launch()
    {
        Input.mouseDown = true;
        Frame();
        return FindObjectOfType<Ball>();
    }

    // The launched ball thrown up into a brick, or down into the lose collider.
    static void Throw(Ball ball, float x, float y, float up)
    {
        ball.transform.position = new Vector3(x, y, 0);
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0, up);
        // About five frames; at speed 10 the ball moves about 1 unit.
        Run(0.1f);
    }

    /// <summary>
    /// The ball (0.3 high) starts with its top 0.45 below the brick's centre, 0.15 below the
    /// brick's bottom edge (0.6 high), so it hits well within the 0.1 s.
    /// </summary>
    static void Hit(Ball ball, Brick brick) => Throw(ball, brick.transform.position.x, brick.transform.position.y - 0.6f, 10);

    /// <summary>
    /// From y -9.5 the ball's bottom is 0.35 above the lose collider's top at -10, so it enters
    /// that trigger within the 0.1 s.
    /// </summary>
    static void Lose() => Throw(Launch(), 0, -9.5f, -10);

    // With no bricks left to hit, the game can't end while the paddle keeps the ball.
    static void AutoPlayWithoutBricks()
    {
        foreach (var brick in FindObjectsOfType<Brick>()) brick.gameObject.SetActive(false);
        FindObjectOfType<Paddle>().autoPlay = true;
    }

    [Fact]
    public void CameraSizeFollowsTheScreensAspect()
    {
        // Each case sets a screen size and builds the game scene again, so the camera size is
        // worked out anew; the first two sizes give 10 and the others larger values.
        foreach (var (width, height, size) in new[] { (768, 1024, 10f), (1280, 720, 10f), (720, 1440, 14.3f), (720, 1280, 11.74f), (800, 1280, 11.74f), (720, 1080, 11.74f), (1024, 1280, 11.74f) })
        {
            (Screen.width, Screen.height) = (width, height);
            Load(SCENE_GAME);
            Assert.Equal(size, Camera.main.orthographicSize);
        }
    }

    [Fact]
    public void LogoGivesWayToTheMenuWhosePlayLoadsTheGame()
    {
        Load(SCENE_MENU);
        var splash = FindObjectOfType<SplashScreen>();
        Assert.True(splash.Logo.activeSelf && !splash.Menu.activeSelf);
        splash.LoadMenu();
        Assert.True(!splash.Logo.activeSelf && splash.Menu.activeSelf);
        splash.Play.onClick.Invoke();
        Frame();
        Assert.Equal(SCENE_GAME, Application.loadedLevelName);
    }

    [Fact]
    public void BallLeavesOnAClickSoundsOnHitsAndSpeedsUp()
    {
        Load(SCENE_GAME);
        AutoPlayWithoutBricks();
        var ball = Launch();
        var body = ball.GetComponent<Rigidbody2D>();
        var audio = ball.GetComponent<AudioSource>();
        Assert.Equal(new Vector2(2, 10), body.velocity);
        Assert.False(audio.isPlaying);
        // The ball needs about 1.75 s to rise from -7.5 to the top wall's face at 10, so after 2 s
        // it has bounced and is heading down.
        Run(2);
        Assert.True(audio.isPlaying);
        Assert.InRange(body.velocity.y, -10, -9.8f);
        Assert.True(body.velocity.x > 2 || body.velocity.y > -10);

        Run(7.8f);
        var before = body.velocity;
        Run(0.3f);
        Assert.True(Math.Abs(body.velocity.x) - Math.Abs(before.x) > 0.5f);
        Assert.True(Math.Abs(body.velocity.y) - Math.Abs(before.y) > 0.5f);
    }

    [Fact]
    public void PaddleWithTheBallOnItFollowsTheFirstTouchOrWithAutoPlayTheBall()
    {
        Load(SCENE_GAME);
        var paddle = FindObjectOfType<Paddle>();
        // Only the first touch counts: with size 11.74 the half-width is 11.74 * 720 / 1280 =
        // 6.60, and x 180 of 720 maps to (2 * 180 / 720 - 1) * 6.60 = -3.30.
        Input.touches = [new Touch { position = new Vector2(180, 0) }, new Touch { position = new Vector2(700, 0) }];
        Frame();
        Assert.Equal(-3.30, paddle.transform.position.x, 2);
        Input.touches = [];
        Frame();
        Assert.Equal(-3.30, paddle.transform.position.x, 2);
        // Before launch the ball rides on the paddle at the paddle's x.
        Assert.Equal(paddle.transform.position.x, FindObjectOfType<Ball>().transform.position.x);

        AutoPlayWithoutBricks();
        var ball = Launch();
        float x = 0;
        // Each frame the paddle ends at the ball's x from before that frame, clamped to its
        // limits; the loop stops once the ball passes maxX or after 500 frames.
        for (int i = 0; i < 500 && x <= paddle.maxX; i++)
        {
            x = ball.transform.position.x;
            Frame();
            Assert.Equal(Math.Clamp(x, paddle.minX, paddle.maxX), paddle.transform.position.x);
        }
        // The ball got past 6, so the clamp at maxX was exercised.
        Assert.True(x > paddle.maxX);
    }

    [Fact]
    public void BricksShowTheirHitsAndBreakOrOnlyCrack()
    {
        Load(SCENE_GAME);
        FindObjectOfType<Paddle>().autoPlay = true;
        var ball = Launch();
        var bricks = FindObjectsOfType<Brick>();
        var sprite = bricks[0].GetComponent<SpriteRenderer>();
        var collider = bricks[0].GetComponent<BoxCollider2D>();
        int count = Brick.breakableCount;
        Hit(ball, bricks[0]);
        // The first hit on a breakable brick shows its hit sprite and leaves it in play.
        Assert.Same(bricks[0].hitSprites[0], sprite.sprite);
        Assert.True(sprite.enabled && collider.enabled);
        Assert.Equal(count, Brick.breakableCount);
        Hit(ball, bricks[0]);
        Assert.Equal(bricks[0].transform.position, FindObjectOfType<Explosion>().transform.position);
        Assert.False(sprite.enabled || collider.enabled);
        Assert.Equal(count - 1, Brick.breakableCount);
        Run(1.8f);
        Assert.True(bricks[0] != null);
        Run(0.2f);
        Assert.True(bricks[0] == null);

        // A hit-sprite entry that is null makes the brick log an error, which Debug.LogError
        // writes to Console.Error, captured here.
        bricks[1].hitSprites = new Sprite[1];
        var (error, log) = (Console.Error, new StringWriter());
        Console.SetError(log);
        Hit(ball, bricks[1]);
        Console.SetError(error);
        Assert.Contains("Brick sprite missing", log.ToString());

        var unbreakable = Array.Find(bricks, b => b.tag != "Breakable");
        count = Brick.breakableCount;
        for (int i = 0; i < 3; i++) Hit(ball, unbreakable);
        Assert.True(unbreakable.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(count, Brick.breakableCount);
    }

    [Fact]
    public void LosingTheBallEndsTheGameWhoseMenuButtonLoadsTheMenu()
    {
        Load(SCENE_GAME);
        Lose();
        var gameOver = FindObjectOfType<GameOver>();
        Assert.Equal("Game Over", gameOver.Title.text);
        Assert.False(gameOver.Particles.isPlaying);
        gameOver.Menu.onClick.Invoke();
        Frame();
        Assert.Equal(SCENE_MENU, Application.loadedLevelName);
    }

    // Also the win, and the Play again button.
    [Fact]
    public void AfterALostGameTheNextCanBeWon()
    {
        Load(SCENE_GAME);
        Lose();
        FindObjectOfType<GameOver>().PlayAgain.onClick.Invoke();
        // About two frames: one applies the reload and one gives the new scene its first frame.
        Run(0.04f);
        var ball = Launch();
        foreach (var brick in FindObjectsOfType<Brick>())
            if (brick.tag == "Breakable") { Hit(ball, brick); Hit(ball, brick); }
        Assert.StartsWith("You beat", FindObjectOfType<GameOver>().Title.text);
    }

    [Fact]
    public void ExplosionsComeFromThePoolAndArePutAway()
    {
        Load(SCENE_GAME);
        var pool = FindObjectOfType<ExplosionPool>();
        var level = FindObjectOfType<LevelManager>();
        level.DoExplosion(new Vector3(1, 2, 0));
        Assert.Equal(new Vector3(1, 2, 0), FindObjectOfType<Explosion>().transform.position);
        level.DoExplosion(new Vector3(3, 2, 0));
        // Each explosion takes an object from the pool, so two are active at once.
        Assert.Equal(2, FindObjectsOfType<Explosion>().Length);
        pool.willGrow = false;
        Assert.Null(pool.GetObject());
        Run(2.1f);
        Assert.Empty(FindObjectsOfType<Explosion>());
        level.DoExplosion(new Vector3(1, 2, 0));
        level.DoExplosion(new Vector3(3, 2, 0));
        // After the first pair has been put away, two explosions can be active again.
        Assert.Equal(2, FindObjectsOfType<Explosion>().Length);
        Run(1);
        Assert.Empty(FindObjectsOfType<Explosion>());
    }

    [Fact]
    public void MusicPlayerOutlivesSceneLoadsAndStaysAlone()
    {
        Load(SCENE_MENU);
        var music = FindObjectOfType<MusicPlayer>();
        Load(SCENE_GAME);
        Assert.Same(music, FindObjectOfType<MusicPlayer>());
        Load(SCENE_MENU);
        // Loading the menu again builds a new music player, yet only the first one remains.
        Assert.Same(music, Assert.Single(FindObjectsOfType<MusicPlayer>()));
    }
}
