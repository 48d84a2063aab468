/*
 * xUnit tests that drive the game as the console program does, through GameScene.Build and Run,
 * and check the effects through scene references, statics and the object pool. SceneTest builds a
 * new scene in a field initializer, and xUnit makes a new instance for each test, so every test
 * starts from a fresh scene and reset statics. Tests run one at a time because that state is
 * static. Times follow 60 frames a second, so Run("90") advances 1.5 seconds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts share static state (counts, flags, the current pool, time, input): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test builds the game's scene with the start's own method and runs input lines as the start does.</summary>
public abstract class SceneTest
{
    protected readonly GameScene scene = GameScene.Build();
    protected void Run(string line) => scene.Run(line);
    /// <summary>
    /// By frame 90 the intro is gone and both locks are off, as
    /// IntroLocksThePlayerThenFadesAndUnlocks checks at the same frame.
    /// </summary>
    protected void PastIntro() => Run("90");
    protected Vector3 position => scene.player.transform.position;
    protected Camera camera => scene.player.playerCamera;
    protected static int InFlight => ObjectPool.current.objectLists[1].Count(o => o.activeSelf);
    protected static int Playing => ObjectPool.current.objectLists[0].Count(o => o.GetComponent<AudioSource>().isPlaying);
}

public class SceneTests : SceneTest
{
    [Fact]
    public void BobsAndTiltsAboutItsStart()
    {
        Run("90");
        // The expected height is the start y of 3 plus the sine of the time, which is 1.5 seconds
        // after 90 frames. The expected tilt about z is that same sine, taken as degrees.
        Assert.Equal(3 + Mathf.Sin(Time.time), scene.bobber.position.y, 3);
        Assert.Equal(Quaternion.Euler(0, 0, Mathf.Sin(Time.time)).z, scene.bobber.rotation.z, 4);
    }

    [Fact]
    public void CounterShowsWhatIsLeftAndPops()
    {
        Run("60");
        Assert.Equal("GAMERS REMAINING: 3", scene.counter.theText.text);
        Assert.Equal(1, scene.counter.theText.color.r);
        Run("drop=gamer1");
        Assert.Equal("GAMERS REMAINING: 2", scene.counter.theText.text);
        Assert.Equal("ULTRA GAMER IS DEAD?: NO", scene.counter.ultraText.text);
        Assert.Equal(1, scene.counter.ultraText.color.b); // hue 2/3
        // In the frame of the fall both texts are expected scaled past 1.5, and back to a scale of
        // 1 within the next 60 frames.
        Assert.True(Math.Min(scene.counter.theText.transform.localScale.x, scene.counter.ultraText.transform.localScale.x) > 1.5f);
        Run("60");
        Assert.Equal(1, scene.counter.ultraText.transform.localScale.x, 2);
    }

    [Fact]
    public void EndNeedsEveryTargetAndTheUltraTarget()
    {
        // All three ordinary targets down still leaves the scene at game; end comes only once the
        // ultra target falls too.
        Run("drop=gamer1 drop=gamer2 drop=gamer3");
        Assert.Equal("game", SceneManager.activeScene);
        Run("drop=ultra");
        Assert.Equal("ULTRA GAMER IS DEAD?: YES", scene.counter.ultraText.text);
        Assert.Equal("end", SceneManager.activeScene);
    }

    [Fact]
    public void PaletteReachesThePosterizer()
    {
        Run("");
        var palette = camera.GetComponent<ExoPalette>();
        // Same, not Equal: the palette's own array must be what the material holds.
        Assert.Same(palette.colors, palette.posterizer.GetColorArray("_Colors"));
    }

    [Fact]
    public void TargetsCountThemselvesAndGoWhenTheyFall()
    {
        Run("");
        Assert.Equal(3, GAMER.TOTALGAMERS);
        Run("drop=gamer2");
        Assert.Equal(2, GAMER.GAMERS);
        Assert.Null(GameObject.Find("gamer2"));
        Assert.Equal(1, Playing);
        Run("drop=ultra");
        // The ultra target is not one of the GAMERS, so its fall leaves the count at 2, and with
        // gamer1 and gamer3 still up the scene stays game.
        Assert.Equal(2, GAMER.GAMERS);
        Assert.True(COUNT.killedUltra);
        Assert.Equal("game", SceneManager.activeScene);
    }

    [Fact]
    public void IntroLocksThePlayerThenFadesAndUnlocks()
    {
        // W held for 30 frames has not moved the player, so the intro lock is on from the first
        // frame.
        Run("30 W");
        Assert.Equal("KNOCK EVERY GAMER OFF THE LEVEL", scene.intro.textObject.text);
        Assert.Equal(1, scene.intro.backdrop.color.a);
        Assert.Equal(0, position.z);
        Run("40");
        Assert.InRange(scene.intro.textObject.color.a, 0.1f, 0.9f);
        Run("20");
        Assert.False(scene.intro.gameObject.activeSelf);
        Assert.False(scene.player.lockMovement || scene.player.lockCamera);
    }

    [Fact]
    public void IntroWithNoPlayerLocksNothing()
    {
        // Cleared before any frame runs, so the intro never has a player to lock and W moves it at
        // once.
        scene.intro.player = null;
        Run("30 W");
        Assert.True(position.z > 0);
        Run("60");
        Assert.False(scene.intro.gameObject.activeSelf);
    }

    [Fact]
    public void EscapeOrTheEndButtonQuits()
    {
        Run("10");
        Assert.False(Application.quitting);
        Run("Escape");
        Assert.True(Application.quitting);
        // Build resets quitting, so the second assert shows that the win token alone quits.
        GameScene.Build().Run("win");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void SliderSetsTheImageAlphaAndFreesTheCursor()
    {
        Run("slider=0.3");
        Assert.Equal(0.3f, scene.sliderImage.color.a);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }
}

public class PoolTests : SceneTest
{
    [Fact]
    public void SpawnReusesAnInactiveCopyAndRemovePutsItBack()
    {
        Run("");
        Assert.All(ObjectPool.current.objectLists, list => Assert.Equal(4, list.Count(o => !o.activeSelf)));
        var spawned = ObjectPool.current.Spawn(1, new Vector3(1, 2, 3), Quaternion.identity);
        Assert.Same(ObjectPool.current.objectLists[1][0], spawned);
        Assert.Equal(2, spawned.transform.position.y);
        ObjectPool.current.Remove(spawned);
        Assert.False(spawned.activeSelf);
        // Remove is expected to switch the copy off and set its y back to 0.
        Assert.Equal(0, spawned.transform.position.y);
    }

    [Fact]
    public void SpawnGrowsAFullListAndRefusesAnUnknownID()
    {
        Run("");
        for (int i = 0; i < 5; i++)
        {
            ObjectPool.current.Spawn(1, Vector3.zero, Quaternion.identity);
        }
        Assert.Equal(5, InFlight);
        var said = new StringWriter();
        Console.SetOut(said);
        Assert.Null(ObjectPool.current.Spawn(2, Vector3.zero, Quaternion.identity));
        Assert.Contains("Invalid ID", said.ToString());
    }

    [Fact]
    public void RemoveInstancesSparesOneListOrNone()
    {
        Run("");
        var sound = ObjectPool.current.Spawn(0, Vector3.zero, Quaternion.identity);
        ObjectPool.current.Spawn(1, Vector3.zero, Quaternion.identity);
        // RemoveInstances(0) spares list 0 and puts back the rest; with no argument every list
        // goes back.
        ObjectPool.current.RemoveInstances(0);
        Assert.True(sound.activeSelf);
        Assert.Equal(0, InFlight);
        ObjectPool.current.RemoveInstances();
        Assert.False(sound.activeSelf);
    }

    [Fact]
    public void APoolInASceneLoadedAgainGivesWayToTheOneThatPersists()
    {
        Run("");
        var kept = ObjectPool.current;
        // A second pool like one a reloaded scene would bring, made after the first has run a
        // frame.
        var again = new GameObject("pool").AddComponent<ObjectPool>();
        again.objects = kept.objects;
        Run("");
        Assert.Same(kept, ObjectPool.current);
        ObjectPool.current.PlaySound(new AudioClip(0.3f));
        Assert.Equal(1, Playing);
    }

    [Fact]
    public void MeatballsGoBackAfterTheirTime()
    {
        Run("Mouse0");
        // Both meatballs are still out 55 frames after the shot, about 0.92 seconds, and back
        // after 65 frames, about 1.08 seconds. Build gives the meatball prefab a CLEANM time of 1.
        Run("55");
        Assert.Equal(2, InFlight);
        Run("10");
        Assert.Equal(0, InFlight);
    }

    [Fact]
    public void SoundPlaysAtItsPitchAndItsSourceGoesBack()
    {
        Run("");
        ObjectPool.current.PlaySound(new AudioClip(0.3f), 1.5f);
        var source = ObjectPool.current.objectLists[0][0].GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        Assert.Equal(1.5f, source.pitch);
        // The 0.3-second clip lasts 18 frames, so after 30 frames its source is expected switched
        // off.
        Run("30");
        Assert.False(source.gameObject.activeSelf);
    }

    [Fact]
    public void SoundAtAPointIsSetBackTo2D()
    {
        Run("");
        ObjectPool.current.PlaySound(new AudioClip(0.3f), 1, true, new Vector3(5, 0, 0));
        var source = ObjectPool.current.objectLists[0][0].GetComponent<AudioSource>();
        Assert.Equal(5, source.transform.position.x);
        Assert.Equal(1, source.spatialBlend);
        Run("30");
        // Played at a point, the source is 3D with spatialBlend 1; once the 0.3-second clip has
        // ended it is expected back at 0.
        Assert.Equal(0, source.spatialBlend);
    }
}

public class PlayerTests : SceneTest
{
    /// <summary>Jumps from the floor, Space held for the given frames, and returns the highest point.</summary>
    float Jump(string held, int spaceFrames)
    {
        float peak = 0;
        // 120 frames, two seconds, give each jump time to land; peak starts at 0, the floor's
        // height.
        for (int i = 0; i < 120; i++)
        {
            Run(i < spaceFrames ? held + " Space" : held);
            peak = Math.Max(peak, position.y);
        }
        return peak;
    }

    [Fact]
    public void WalksTheWayItFacesAndSprints()
    {
        PastIntro();
        // Past the intro, MouseX=60 for a single frame is expected to turn the player a quarter
        // turn, so W moves it along x with z unchanged.
        Run("MouseX=60");
        Run("60 W");
        float walked = position.x;
        Assert.True(walked > 3);
        Assert.Equal(0, position.z, 3);
        Run("60 W LeftShift");
        // The sprint covers the same 60 frames, so its distance must exceed 1.4 times the walk;
        // the view is expected to widen from 60 to 75.
        Assert.True(position.x - walked > walked * 1.4f);
        Assert.Equal(75, camera.fieldOfView, 0);
    }

    [Fact]
    public void SprintLastsUntilTheInputDrops()
    {
        PastIntro();
        Run("30 W LeftShift");
        Run("30 W");
        Assert.Equal(75, camera.fieldOfView, 0);
        Run("30");
        Assert.Equal(60, camera.fieldOfView, 0);
    }

    [Fact]
    public void JumpsAndLandsHigherWhenSprinting()
    {
        PastIntro();
        Jump("", 60); // every later jump starts, as this one lands, with the floor's pull of 0.5
        float peak = Jump("", 60);
        Assert.True(peak > 1);
        Assert.Equal(0, position.y);
        Run("30 W LeftShift");
        Assert.True(Jump("W LeftShift", 60) > peak * 1.2f);
    }

    [Fact]
    public void LettingSpaceGoWhileRisingHalvesTheRise()
    {
        PastIntro();
        float peak = Jump("", 60);
        // Space is held for 3 frames only and let go while still rising.
        Assert.True(Jump("", 3) < peak * 0.5f);
    }

    [Fact]
    public void MouseTurnsAndTiltsAndZooms()
    {
        Run("MouseX=60");
        Assert.Equal(1, scene.player.transform.forward.z, 3); // the intro locks the camera
        PastIntro();
        Run("MouseX=60 MouseY=20");
        Assert.Equal(1, scene.player.transform.forward.x, 3);
        // A forward.y of 0.5 is an upward tilt of 30 degrees, since sin 30° = 0.5; turning is read
        // from the player's transform, tilt from the camera's.
        Assert.Equal(0.5f, camera.transform.forward.y, 3);
        Run("60 Mouse1");
        Assert.Equal(30, camera.fieldOfView, 0);
    }

    [Fact]
    public void PitchStaysWithinTheRestraint()
    {
        PastIntro();
        Run("MouseY=100");
        // Pitch is held at straight up however far MouseY pushes. The next MouseY=-10 is expected
        // to lower it by 15 degrees to 75, just as 20 gave 30 in MouseTurnsAndTiltsAndZooms.
        Assert.Equal(1, camera.transform.forward.y, 3);
        Run("MouseY=-10");
        Assert.Equal(MathF.Sin(75 * MathF.PI / 180), camera.transform.forward.y, 3);
    }

    [Fact]
    public void ShootsTwoMeatballsEitherSideOfTheView()
    {
        Run("Mouse0");
        var balls = ObjectPool.current.objectLists[1].Where(o => o.activeSelf).Select(o => o.transform).ToList();
        Assert.Equal(2, balls.Count);
        Assert.True(balls[0].position.x < 0 && balls[1].position.x > 0);
        Assert.InRange(balls[0].GetComponent<Rigidbody>().velocity.z, 180, 220);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void ShotSoundWaitsItsCooldown()
    {
        PastIntro();
        Run("30 Mouse0");
        // Mouse0 held for half a second, with 0.3-second shot clips, is expected to leave between
        // two and four sounds playing.
        Assert.InRange(Playing, 2, 4);
    }

    [Fact]
    public void FallingPlayerIsPutBackAtTheOrigin()
    {
        Run("drop=player");
        // drop=player sets y to -150 before the frame; within that one frame the player is
        // expected back at y = 0.
        Assert.Equal(0, position.y);
    }
}
