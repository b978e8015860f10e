/*
 * Turns typed commands into simulated frames of 1/60 s and answers each with a status line. Run
 * splits the line into words and picks the command by its first word. It feeds input through
 * Host.Frame, sometimes via Drag, which spreads one pointer press over several frames. Status then
 * reads the scene, the saved levels, the open panels and whichever mode 1 or mode 2 objects can be
 * found. An unknown or empty command returns Help, quit returns null, and a missing or unparsable
 * argument throws out of Run.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The player's input as typed commands: each runs frames of 1/60 s and returns a status line.
/// </summary>
public static class Player
{
    const float Frame = 1 / 60f;
    /// <summary>
    /// Integer halves of the screen size; with a 1080 by 1920 screen this is (540, 960).
    /// </summary>
    static readonly Vector3 Middle = new Vector3(Screen.width / 2, Screen.height / 2);

    public const string Help = "commands: mode1 | mode2 | level N | key up|down|left|right SECONDS | swipe up|down|left|right | drag X Y DX DY SECONDS | escape | wait SECONDS | quit";

    /// <summary>
    /// Invariant culture, so "1.5" parses as one and a half whatever the machine's locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Rounds to whole frames and never gives fewer than one: "0.5" gives 30 and "0" gives 1.
    /// </summary>
    static int Frames(string seconds) => Math.Max(1, (int)Math.Round(Number(seconds) / Frame));

    static Vector3 Direction(string name) => name switch
    {
        "up" => new Vector3(0, 1),
        "down" => new Vector3(0, -1),
        "left" => new Vector3(-1, 0),
        "right" => new Vector3(1, 0),
        _ => throw new ArgumentException("no direction " + name),
    };

    static void Drag(Vector3 from, Vector3 by, int frames)
    {
        // One pressed frame at the start, then frames steps along the straight line to from + by,
        // then one released frame at the end point: frames + 2 frames in all.
        Host.Frame(Frame, true, from);
        for (int i = 1; i <= frames; i++) Host.Frame(Frame, true, from + by * ((float)i / frames));
        Host.Frame(Frame, false, from + by);
    }

    // Runs one command; null for quit.
    public static string Run(string line)
    {
        // Repeated spaces give no empty words; an empty line leaves w empty, so FirstOrDefault is
        // null and falls to the default case.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case "quit": return null;
            case "mode1": M1_GameManager.SceneChoose(); Host.Frame(Frame); break;
            case "mode2": SceneManager.LoadScene("Mode2"); Host.Frame(Frame); break;
            case "level": M1_GameManager.instance.SelectLevel(int.Parse(w[1])); Host.Frame(Frame); break;
            case "wait": for (int i = Frames(w[1]); i > 0; i--) Host.Frame(Frame); break;
            // Escape is held for one frame, then a frame without it follows, so a later escape
            // counts as a new press.
            case "escape": Host.Frame(Frame, false, default, KeyCode.Escape); Host.Frame(Frame); break;
            // A 200-pixel drag from the screen middle in one step, well past SwipeDetector's
            // 20-pixel minimum.
            case "swipe": Drag(Middle, Direction(w[1]) * 200, 1); break;
            case "drag": Drag(new Vector3(Number(w[1]), Number(w[2])), new Vector3(Number(w[3]), Number(w[4])), Frames(w[5])); break;
            case "key":
                // Case-insensitive, with the suffix appended: "up" becomes UpArrow.
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1] + "Arrow", true);
                for (int i = Frames(w[2]); i > 0; i--) Host.Frame(Frame, false, default, key);
                // A frame with no key after the hold, so the release shows up as a key-up.
                Host.Frame(Frame);
                break;
            default: return Help;
        }
        return Status();
    }

    public static string Status()
    {
        string scene = SceneManager.GetActiveScene().name;
        var events = EventCenter.instance;
        // Lists only the active panels by name; with no EventCenter the list is empty and prints
        // as "-".
        var panels = events ? new[] { events.gameFailure, events.gameSucceed, events.settingsPanel, events.levelPanel }.Where(p => p.activeSelf).Select(p => p.name) : new string[0];
        string status = $"scene={scene} M1_Level={PlayerPrefs.GetInt("M1_Level", 1)} M2_Level={PlayerPrefs.GetInt("M2_Level", 1)} panels={(panels.Any() ? string.Join(",", panels) : "-")}";
        // The mode 1 part is added only when an object tagged House carries House; the mode 2 part
        // only when a HoseControl and HouseScript.instance both exist.
        var house = GameObject.FindGameObjectWithTag("House")?.GetComponent<House>();
        if (house)
        {
            var ball = GameObject.FindGameObjectWithTag("Player");
            status += $" side={house.currentFace}/{house.faces} complete={GameObject.FindGameObjectsWithTag("Complete").Length} ball={(ball ? ball.transform.position.ToString() : "-")}";
        }
        var hose = UnityEngine.Object.FindObjectOfType<HoseControl>();
        if (hose && HouseScript.instance)
            status += $" side={HouseScript.instance.currentFace} blots={HouseScript.instance.currentFaceBlotsList.Count} target={hose.target.position} water={(HoseControl.Water.isPlaying ? "on" : "off")} box={UnityEngine.Object.FindObjectOfType<ElectricityBox>()?.Touch}";
        return status;
    }
}
