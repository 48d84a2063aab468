using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It builds the game's scene in code, as the scene file would
/// hold it, runs the frames that the lines on standard input ask for and prints what the screen
/// would show after each line.
/// </summary>
public class GameScene
{
    public PlayerFPSController player;
    public IntroController intro;
    public COUNT counter;
    public Transform bobber;
    public Slider slider;
    public Image sliderImage;

    public static void Main()
    {
        var scene = Build();
        string line;
        // Quitting is checked before reading, so no line is read once a frame has asked to quit;
        // the screen line for the line that quit is still printed, then quit.
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            scene.Run(line);
            Console.WriteLine(scene.Screen());
        }
        if (Application.quitting)
        {
            Console.WriteLine("quit");
        }
    }

    public static GameScene Build()
    {
        // A fresh start: an empty scene, and the scripts' statics as a new program has them.
        PlayerLoop.Reset();
        // Statics outlive a scene, so a second Build would otherwise start with the previous run's
        // counts, flag and pool.
        GAMER.GAMERS = GAMER.TOTALGAMERS = 0;
        COUNT.killedUltra = false;
        COUNT.scaleModifier = 0;
        ObjectPool.current = null;
        SceneManager.LoadScene("game");
        var scene = new GameScene();

        // Prefabs stay inactive in the scene.
        var sound = new GameObject("sound");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<AudioPlayerDestroy>();
        // Instantiate copies activeSelf, so copies made from these prefabs start inactive as well.
        sound.SetActive(false);
        var meatball = new GameObject("meatball");
        meatball.AddComponent<Rigidbody>();
        meatball.AddComponent<CLEANM>().time = 1;
        meatball.SetActive(false);
        var pool = new GameObject("pool").AddComponent<ObjectPool>();
        // The index into this array is the pool's list ID: audiosourceID names entry 0, the sound
        // prefab, and Screen counts list 1 as meatballs.
        pool.objects = new[] { sound, meatball };
        pool.audiosourceID = 0;

        var player = new GameObject("player");
        player.AddComponent<CharacterController>();
        scene.player = player.AddComponent<PlayerFPSController>();
        scene.player.meatballshot = new AudioClip(0.3f);
        var camera = new GameObject("camera");
        camera.transform.position = new Vector3(0, 1, 0);
        camera.transform.SetParent(player.transform);
        scene.player.playerCamera = camera.AddComponent<Camera>();
        var palette = camera.AddComponent<ExoPalette>();
        palette.posterizer = new Material();
        palette.colors = new[] { Color.black, new Color(0.8f, 0.2f, 0.1f, 1), new Color(1, 0.8f, 0.4f, 1), Color.white };

        scene.intro = new GameObject("intro").AddComponent<IntroController>();
        scene.intro.player = scene.player;
        scene.intro.text = "KNOCK EVERY GAMER OFF THE LEVEL";
        scene.intro.time = 1;
        scene.intro.textObject = new GameObject("intro text").AddComponent<Text>();
        scene.intro.backdrop = new GameObject("intro backdrop").AddComponent<Image>();

        var death = new AudioClip(0.5f);
        string[] targets = { "gamer1", "gamer2", "gamer3", "ultra" };
        for (int i = 0; i < targets.Length; i++)
        {
            var target = new GameObject(targets[i]);
            // x = i * 4 - 6 puts the four targets at x = -6, -2, 2 and 6, each at z = 12.
            target.transform.position = new Vector3(i * 4 - 6, 0, 12);
            var gamer = target.AddComponent<GAMER>();
            gamer.deathSound = death;
            gamer.isULTRAGAMER = targets[i] == "ultra";
        }

        // Made after the targets, so that it shows a fall in the frame of the fall.
        scene.counter = new GameObject("counter").AddComponent<COUNT>();
        scene.counter.theText = new GameObject("gamers text").AddComponent<Text>();
        scene.counter.ultraText = new GameObject("ultra text").AddComponent<Text>();

        scene.bobber = new GameObject("bobber").AddComponent<BobAndShake>().transform;
        scene.bobber.position = new Vector3(0, 3, 8);
        new GameObject("quit").AddComponent<NewBehaviourScript>();

        scene.sliderImage = new GameObject("slider image").AddComponent<Image>();
        var slider = new GameObject("slider");
        scene.slider = slider.AddComponent<Slider>();
        scene.slider.value = 1;
        slider.AddComponent<SliderAlpha>().target = scene.sliderImage;
        return scene;
    }

    /// <summary>Runs one input line: "[N] token...", N frames with the tokens held.</summary>
    public void Run(string line)
    {
        // Empty entries are dropped, so a blank line gives no tokens and runs one frame with
        // nothing held.
        var tokens = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        int frames = 1;
        // Only the first token can be a frame count. For example, "90 W" holds W for 90 frames,
        // which is 1.5 seconds at 60 frames a second. A count of 0 or less applies the input but
        // runs no frame.
        if (tokens.Count > 0 && int.TryParse(tokens[0], out int count))
        {
            frames = count;
            tokens.RemoveAt(0);
        }
        // Input does not carry over between lines, and mouse values apply to every frame of the
        // line; a key held on two lines in a row does not read as newly down on the second.
        Input.held.Clear();
        Input.mouseX = Input.mouseY = 0;
        foreach (var token in tokens)
        {
            // A token without '=' has an empty value; with more than one '=', text after the
            // second is ignored.
            var (name, value) = token.Contains('=') ? (token.Split('=')[0], token.Split('=')[1]) : (token, "");
            // Enum.TryParse is case-sensitive here, so w is unknown; IsDefined turns away numbers
            // outside the enum such as 40, which TryParse alone would accept.
            if (value == "" && Enum.TryParse(name, out KeyCode key) && Enum.IsDefined(key))
            {
                Input.held.Add(key);
            }
            else if (name == "MouseX" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
            {
                Input.mouseX = x;
            }
            else if (name == "MouseY" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            {
                Input.mouseY = y;
            }
            else if (name == "slider" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float v))
            {
                slider.value = v;
            }
            else if (name == "drop" && GameObject.Find(value) != null)
            {
                // As the physics would, when a shot knocks it off the level.
                GameObject.Find(value).transform.position = new Vector3(0, -150, 0);
            }
            else if (name == "win")
            {
                GameObject.Find("quit").GetComponent<NewBehaviourScript>().WIN();
            }
            else
            {
                // Printed ahead of the screen line, so the output then has more lines than the
                // input.
                Console.WriteLine("unknown token skipped: " + token);
            }
        }
        for (int i = 0; i < frames && !Application.quitting; i++)
        {
            PlayerLoop.RunFrame();
        }
    }

    /// <summary>One line of what the screen would show.</summary>
    public string Screen()
    {
        // Index 0 holds the sound copies, counted while playing, and index 1 the meatballs,
        // counted while active, following the order of pool.objects.
        var pool = ObjectPool.current.objectLists;
        var camera = player.playerCamera;
        // t is frames run divided by 60, e.g. 1.50 after 90 frames. The intro field gives its
        // text's alpha while the intro object is active, and gone after it is switched off.
        return string.Format(CultureInfo.InvariantCulture,
            "t={0:F2} pos={1} forward={2} fov={3:F1} cursor={4} intro={5} [{6}] [{7}] scale={8:F2} " +
            "meatballs={9} sounds={10} bob={11:F2} image alpha={12:F2} scene={13}",
            Time.time, player.transform.position, camera.transform.forward, camera.fieldOfView, Cursor.lockState,
            intro.gameObject.activeSelf ? intro.textObject.color.a.ToString("F2", CultureInfo.InvariantCulture) : "gone",
            counter.theText.text, counter.ultraText.text, counter.theText.transform.localScale.x,
            pool[1].Count(o => o.activeSelf), pool[0].Count(o => o.GetComponent<AudioSource>().isPlaying),
            bobber.position.y, sliderImage.color.a, SceneManager.activeScene);
    }
}
