// The game played through the scenes that the example program builds, frame by frame on the stand-in.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for each test, so the constructor resets the static Engine, Time and
/// Input state before every test; the assembly attribute keeps tests from running at once over that
/// state.
/// </summary>
public class GameTests
{
    public GameTests()
    {
        Scenes.Register();
        // A test that pauses leaves timeScale at 0, and then Engine.time stops, so no Invoke or
        // timed Destroy ever comes due.
        Time.timeScale = 1;
        Input.Held.Clear();
    }

    static void Open(string scene)
    {
        // LoadLevel only marks the scene, and the frame swaps it in at its end, so the new scene
        // is built but none of its scripts has started yet.
        Application.LoadLevel(scene);
        Engine.Frame();
    }

    static void Run(int frames)
    {
        for (var i = 0; i < frames; i++)
            Engine.Frame();
    }

    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// The player exists only as a copy of the prefab, hence the "(Clone)" suffix; this is null
    /// while no tank is live.
    /// </summary>
    static GameObject Tank => Find("PICSELART--TANK1(Clone)");
    static touch Pad => Find("touch").GetComponent<touch>();
    static string Lives => Find("healthtext").GetComponent<Text>().text;
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
    static GameObject[] Enemies => Tagged("ENM").Concat(Tagged("ENM2")).ToArray();
    static GameObject[] Named(string name) => Engine.Objects.Where(o => o.name == name).ToArray();

    static void AssertAt(GameObject obj, float x, float y, float turn)
    {
        Assert.Equal(x, obj.transform.position.x, 2);
        Assert.Equal(y, obj.transform.position.y, 2);
        Assert.Equal(turn, obj.transform.rotation.eulerAngles.z, 1);
    }

    // Level 1 with the tank spawned at (-3, -5.5) facing north, and no director or enemies left to spawn or shoot.
    static CPU Arena()
    {
        Open("lave1");
        // The first frame puts the tank and the first enemies in place. The Destroy calls then
        // take effect at the end of the next frame.
        Run(1);
        var director = Find("CPU").GetComponent<CPU>();
        Object.Destroy(director.gameObject);
        foreach (var enemy in Enemies)
            Object.Destroy(enemy);
        Run(1);
        // The killed director compares equal to null, but its fields, such as the enemy prefabs,
        // can still be read.
        return director;
    }

    static void ClearEnemies()
    {
        // Enemies are destroyed on each of 20 frames, so those that arrive on later frames go too.
        for (var i = 0; i < 20; i++)
        {
            Run(1);
            foreach (var enemy in Enemies)
                Object.Destroy(enemy);
        }
    }

    [Fact]
    public void MenuStoresLivesAndOpensLevelSelectAfterItsSound()
    {
        // Prefs live in a file that all tests share, so each test first sets the keys it checks;
        // the 0 here shows that the menu itself wrote the 3.
        PlayerPrefs.SetInt("h", 0);
        Open("menu");
        Run(1);
        Assert.Equal(3, PlayerPrefs.GetInt("h"));
        var start = Find("menu").GetComponent<menu>();
        start.startgame();
        Assert.True(start.sound.isPlaying);
        Run(40);
        Assert.Equal("menu", Engine.Loaded);
        Run(3);
        Assert.Equal("load", Engine.Loaded);
        start.exit();
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void LevelSelectOpensStageOneAndReachedStagesOnly()
    {
        // stage1 is empty yet its lock goes, while stage3, also left empty, keeps LOCK3 and makes
        // getstage3 load nothing.
        PlayerPrefs.SetString("stage1", "");
        PlayerPrefs.SetString("stage2", "on");
        PlayerPrefs.SetString("stage3", "");
        Open("load");
        Run(1);
        Assert.Null(Find("LOCK1"));
        Assert.Null(Find("LOCK2"));
        Assert.NotNull(Find("LOCK3"));
        var select = Find("load").GetComponent<load>();
        select.getstage3();
        Run(1);
        Assert.Equal("load", Engine.Loaded);
        select.getstage2();
        Run(1);
        Assert.Equal("lave2", Engine.Loaded);
    }

    [Fact]
    public void KeysDriveAndTurnTheTank()
    {
        Arena();
        // Ten frames of a key move the tank 0.5, or 0.05 a frame, and turn it that way: W gives
        // 180 because the front is local -y, D gives 90, S gives 0 and A gives 270.
        foreach (var (key, x, y, turn) in new[] { (KeyCode.W, -3f, -5f, 180f), (KeyCode.D, -2.5f, -5f, 90f), (KeyCode.S, -2.5f, -5.5f, 0f), (KeyCode.A, -3f, -5.5f, 270f) })
        {
            Input.Held.Add(key);
            Run(10);
            Input.Held.Clear();
            AssertAt(Tank, x, y, turn);
        }
    }

    [Fact]
    public void PadDrivesOneWayAtATimeWithWalkAndEngineSound()
    {
        Arena();
        var pad = Pad;
        pad.donw();
        // A second direction pressed while one is held changes nothing: the tank still goes up to
        // (-3, -5).
        pad.DonwR();
        Run(10);
        AssertAt(Tank, -3, -5, 180);
        Assert.True(Tank.GetComponent<Animator>().GetBool("walk"));
        Assert.True(Tank.GetComponent<AudioSource>().isPlaying);
        pad.up();
        Run(10);
        AssertAt(Tank, -3, -5, 180);
        Assert.False(Tank.GetComponent<Animator>().GetBool("walk"));
        Assert.False(Tank.GetComponent<AudioSource>().isPlaying);
        foreach (var (press, release, x, y, turn) in new (Action, Action, float, float, float)[] {
            (pad.DonwR, pad.UPR, -2.5f, -5f, 90), (pad.DonwD, pad.UPD, -2.5f, -5.5f, 0), (pad.DonwL, pad.UPL, -3f, -5.5f, 270) })
        {
            press();
            Run(10);
            release();
            AssertAt(Tank, x, y, turn);
        }
    }

    [Fact]
    public void PadFiresOneShellAtATimeWhileHeld()
    {
        Arena();
        Pad.FireTrue();
        Run(40);
        Assert.Single(Tagged("bullet"));
    }

    [Fact]
    public void PadPausesResumesAndRestartsLevelOne()
    {
        Arena();
        var pad = Pad;
        // While paused, the pressed button moves nothing and the tank keeps its start place.
        pad.puse();
        pad.donw();
        Run(10);
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Find("planreset"));
        AssertAt(Tank, -3, -5.5f, 180);
        pad.puse();
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Find("planreset"));
        pad.puse();
        pad.reset();
        Run(1);
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Find("CPU"));
    }

    [Fact]
    public void PadDrivesTheRespawnedTank()
    {
        Open("lave1");
        Run(2);
        Object.Destroy(Tank);
        Run(3);
        Pad.donw();
        Run(10);
        AssertAt(Tank, -3, -5, 180);
    }

    [Fact]
    public void ShellFliesForwardBreaksABrickAndStopsAtAWall()
    {
        Arena();
        Pad.Fire();
        Run(1);
        // After one frame the shell is at (-3, -4.7): the muzzle sits 0.7 in front of the tank at
        // (-3, -5.5), giving -4.8, and the shell has moved 0.1. Its 90 is the tank's 180 plus the
        // muzzle's -90.
        AssertAt(Tagged("bullet").Single(), -3, -4.7f, 90);
        Run(45);
        Assert.Empty(Tagged("bullet"));
        Assert.Equal(6, Tagged("wall2").Length);
        AssertAt(Named("fier(Clone)").Single(), -3, 0, 90);
        Pad.Fire();
        Run(110);
        Assert.Empty(Tagged("bullet"));
        Assert.Equal(6, Tagged("wall2").Length);
        // The second shell passes where the brick was and reaches the top wall, whose box meets
        // the shell's 0.2 box once y passes 5.9.
        Assert.InRange(Named("fier(Clone)").Last().transform.position.y, 5.8f, 6.1f);
    }

    [Fact]
    public void ShellTakesOneHealthAndDestroysEnemyAtNoneWithBigExplosion()
    {
        var director = Arena();
        foreach (var (prefab, hits) in new[] { (director.Enemy1, 1), (director.Enemy2, 2) })
        {
            var enemy = Object.Instantiate(prefab, new Vector3(-3, -3, 0), Quaternion.identity);
            // Disabled, the target neither moves nor shoots. Enemy1 takes one hit and Enemy2 two,
            // each shot landing within 15 frames, and each kill leaves a big explosion.
            enemy.GetComponent<Enemy>().enabled = false;
            for (var hit = 1; hit <= hits; hit++)
            {
                Assert.True(enemy != null);
                Pad.Fire();
                Run(15);
                Assert.Equal(hits - hit, enemy.GetComponent<Enemy>().Health);
            }
            Assert.True(enemy == null);
        }
        Assert.Equal(2, Named("fier2(Clone)").Length);
    }

    [Fact]
    public void ShellHittingTheEagleWakesIt()
    {
        Arena();
        // Unturned at (0, -2), the tank faces -y toward the eagle at (0, -5.5): the first shell
        // breaks the brick at (0, -4.5), and the second goes through the gap.
        Tank.transform.position = new Vector3(0, -2, 0);
        Tank.transform.rotation = Quaternion.identity;
        Run(1);
        Pad.Fire();
        Run(20);
        Pad.Fire();
        Run(30);
        Assert.True(Find("TANK-EGL").GetComponent<Animator>().enabled);
    }

    [Fact]
    public void ShellIsGoneAfterThreeSeconds()
    {
        Arena();
        // At y 20 the shell meets nothing, so only its lifetime ends it, between 176 and 185
        // frames later.
        Tank.transform.position = new Vector3(0, 20, 0);
        Run(1);
        Pad.Fire();
        Run(175);
        Assert.Single(Tagged("bullet"));
        Run(10);
        Assert.Empty(Tagged("bullet"));
    }

    [Fact]
    public void EnemyShellStopsAtWallsBreaksBricksAndHitsTankAndEagle()
    {
        var shell = Arena().Enemy1.GetComponent<Enemy>().bullet;
        // A shell flies along its +x, so -90 sends it down: from (-3, -3) it hits the tank and
        // from (0, -2) the brick, while the unturned one at (5, 2) goes into the east wall.
        var south = Quaternion.Euler(0, 0, -90);
        Object.Instantiate(shell, new Vector3(-3, -3, 0), south);
        Object.Instantiate(shell, new Vector3(0, -2, 0), south);
        Object.Instantiate(shell, new Vector3(5, 2, 0), Quaternion.identity);
        Run(25);
        Assert.Null(Tank);
        Assert.Single(Named("fier2(Clone)"));
        Assert.Equal(6, Tagged("wall2").Length);
        Assert.Equal(2, Named("fier(Clone)").Length);
        Assert.Empty(Named("BulletEnm(Clone)"));
        Object.Instantiate(shell, new Vector3(0, -3, 0), south);
        Run(25);
        Assert.True(Find("TANK-EGL").GetComponent<Animator>().enabled);
    }

    [Fact]
    public void EnemyDrivesTurnsWhenItRunsIntoAWallAndFiresFromItsMuzzle()
    {
        var enemy = Object.Instantiate(Arena().Enemy1, new Vector3(5, 2, 0), Quaternion.identity).GetComponent<Enemy>();
        Run(1);
        enemy.Direction = 1;
        Run(1);
        var x = enemy.transform.position.x;
        Run(10);
        // Direction 1 drives the tank along +x at 0.02 a frame, facing 90. The east wall's box is
        // met once x passes 5.5, which happens within the next 20 frames.
        AssertAt(enemy.gameObject, x + 0.2f, enemy.transform.position.y, 90);
        Run(20);
        Assert.NotEqual(1, enemy.Direction);
        while (Named("BulletEnm(Clone)").Length == 0)
            Run(1);
        var fired = Named("BulletEnm(Clone)").Single().transform.position;
        Assert.Equal(0.7f, MathF.Sqrt(MathF.Pow(fired.x - enemy.transform.position.x, 2) + MathF.Pow(fired.y - enemy.transform.position.y, 2)), 2);
    }

    [Fact]
    public void ExplosionVanishesAfterTwoSeconds()
    {
        Open("lave1");
        var blast = Object.Instantiate(Pad.bullet.GetComponent<bullet>().fier, new Vector3(0, 0, 0), Quaternion.identity);
        // The explosion is still there after 115 frames and gone by 125.
        Run(115);
        Assert.True(blast != null);
        Run(10);
        Assert.True(blast == null);
    }

    [Fact]
    public void LevelOneSpawnsTankAndWaveAndEndsWhenTheLastLifeIsLost()
    {
        Open("lave1");
        Run(1);
        AssertAt(Tank, -3, -5.5f, 180);
        // The four enemies stand at the spawn points, ENM on the left two and ENM2 on the right
        // two.
        Assert.Equal("2", Lives);
        Assert.Equal(new[] { -5.5f, -2f }, Tagged("ENM").Select(e => e.transform.position.x));
        Assert.Equal(new[] { 2f, 5.5f }, Tagged("ENM2").Select(e => e.transform.position.x));
        Run(6);
        Assert.Equal(2, Tagged("image").Length);
        foreach (var lives in new[] { "1", "0" })
        {
            Object.Destroy(Tank);
            Run(2);
            Assert.Equal(lives, Lives);
        }
        Object.Destroy(Tank);
        // With no life left, game over shows between 86 and 95 frames later and stops time.
        Run(85);
        Assert.Null(Find("planGameOver"));
        Run(10);
        Assert.NotNull(Find("planGameOver"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void LevelOneSendsTheOtherKindOnceOneKindHasRunOut()
    {
        Open("lave1");
        Run(1);
        // Level 1 is built with 4 ENM1 and 2 ENM2, and both ENM2 are already out, so each
        // destroyed ENM2 is followed by another ENM, first at -5.5 and then at -2.
        foreach (var (count, spawn) in new[] { (3, -5.5f), (4, -2f) })
        {
            Object.Destroy(Tagged("ENM2")[0]);
            Run(2);
            Assert.Equal(count, Tagged("ENM").Length);
            Assert.Equal(spawn, Tagged("ENM").Last().transform.position.x);
        }
    }

    [Fact]
    public void LevelOneEndsWhenTheEagleIsHit()
    {
        Open("lave1");
        Run(1);
        Find("TANK-EGL").GetComponent<Animator>().enabled = true;
        Run(95);
        Assert.NotNull(Find("planGameOver"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ClearingLevelOneSavesLivesAndOpensStageTwo()
    {
        PlayerPrefs.SetString("stage2", "");
        Open("lave1");
        ClearEnemies();
        Run(185);
        Assert.Equal("lave2", Engine.Loaded);
        Assert.Equal(2, PlayerPrefs.GetInt("h"));
        Assert.Equal("on", PlayerPrefs.GetString("stage2"));
    }

    [Fact]
    public void LaterLevelsAddALifeAndClearingOpensStageThree()
    {
        PlayerPrefs.SetInt("h", 2);
        PlayerPrefs.SetString("stage3", "");
        Open("lave2");
        ClearEnemies();
        Assert.Equal("2", Lives);
        Run(185);
        Assert.Equal("lave3", Engine.Loaded);
        Assert.Equal("on", PlayerPrefs.GetString("stage3"));
    }
}
