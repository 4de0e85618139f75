// The Unity editor's part: builds SampleScene and plays frames with keys read from standard input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene by hand and keeps the handles that Main and the tests read back after frames
/// run.
/// </summary>
public static class SampleScene
{
    public static Player player;
    public static RectTransform menu;
    public static Image black;
    public static Text score;

    public static void Build()
    {
        var explosion = new GameObject { tag = "Explosion" };
        var rock = new GameObject { tag = "Rock" };
        // Removes everything made so far, so it must run before the ship, camera and UI objects
        // are created; after this, the two templates are reachable only through the fields set
        // below.
        Engine.Objects.Clear(); // prefabs are not live objects
        Set(rock.AddComponent<Rock>(), "rb", rock.AddComponent<Rigidbody>());
        rock.AddComponent<MeshRenderer>();
        var ship = new GameObject();
        var rb = ship.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.drag = 1;
        player = ship.AddComponent<Player>();
        player.isDead = true;
        var camera = new GameObject().AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        camera.orthographicSize = 5;
        black = new GameObject().AddComponent<Image>();
        score = new GameObject().AddComponent<Text>();
        score.text = "0";
        Set(player, "particleSystem", ship.AddComponent<ParticleSystem>(), "rb", rb, "speed", 12f, "explosion", explosion, "mitame", new GameObject(), "camera", camera,
            "audio", ship.AddComponent<AudioSource>(), "bgm", camera.gameObject.AddComponent<AudioSource>(), "black", black, "scoreText", score);
        var generator = new GameObject().AddComponent<Generater>();
        Set(generator, "Rock", rock);
        menu = new GameObject().AddComponent<RectTransform>();
        Set(new GameObject().AddComponent<GameSystem>(), "generator", generator, "player", player, "menu", menu.gameObject);
    }

    /// <summary>
    /// Pairs alternate a field name and its value. Only non-public instance fields are looked up,
    /// so a public or misspelled name makes GetField return null and SetValue throw.
    /// </summary>
    static void Set(object script, params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
            script.GetType().GetField((string)pairs[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, pairs[i + 1]);
    }

    /// <summary>
    /// Engine.Load clears objects and coroutines before calling Build, so each call gives a fresh
    /// scene and replaces the static handles, while Time.time carries on.
    /// </summary>
    public static void Load()
    {
        Engine.Scenes["SampleScene"] = Build;
        Engine.Load("SampleScene");
    }

    public static int Count(string tag) => Engine.Objects.Count(o => o.tag == tag);

    /// <summary>
    /// Each input line is a frame count followed by key names, and the loop prints one status line
    /// after running it. For example, "60 Space" runs 60 frames holding Space, and Space counts as
    /// newly pressed only in the first of them unless the previous line also held it.
    /// </summary>
    public static void Main()
    {
        Load();
        for (string line; !Application.quitCalled && (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // TryParse must come first, because on an empty line it fails and short-circuits
            // before words[1..] would throw. Key names must match KeyCode exactly, and a count of
            // 0 runs no frames but still prints the status.
            if (!uint.TryParse(words.FirstOrDefault(), out uint frames) || words[1..].Except(Enum.GetNames<KeyCode>()).Any())
            {
                Console.WriteLine("cannot read: " + line);
                continue;
            }
            var keys = words[1..].Select(Enum.Parse<KeyCode>).ToArray();
            for (uint i = 0; i < frames && !Application.quitCalled; i++) Engine.Frame(keys);
            var ship = player.transform;
            Console.WriteLine($"time={Time.time:F2} score={score.text} ship={ship.position.x:F2},{ship.position.y:F2} angle={ship.eulerAngles.z:F2} dead={player.isDead} rocks={Count("Rock")} " +
                $"explosions={Count("Explosion")} menu={menu.anchoredPosition.y:F2} black={black.color.a:F2} timeScale={Time.timeScale:F2}");
        }
    }
}
