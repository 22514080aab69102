// The start: a console host that plays the engine's part. It builds the scenes as the editor would
// wire them, runs frames of 0.02 seconds and takes the player's input from standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Names of the label objects reported after each command, in this order; a label is printed
    /// only while an active object with that name exists.
    /// </summary>
    static readonly string[] labels = { "Position", "Lap", "Missiles", "Mines", "Caption" };

    /// <summary>
    /// Start runs once, then each standard-input line is one command until input ends; Write adds
    /// no newline because every string Run returns already ends in one.
    /// </summary>
    static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Run(line));
        }
    }

    // Registers the prefabs and scenes and loads scene 0.
    public static void Start()
    {
        // The missile prefab carries a Rigidbody and a Collider that Instantiate copies onto each
        // clone. Register takes the prefab out of the scene, so it gets no frames and Find never
        // returns it. Resources.Load finds it by its name.
        GameObject missile = Make("missile", "missile");
        missile.AddComponent<Rigidbody>();
        missile.AddComponent<Collider>();
        Resources.Register(missile);
        GameObject mine = Make("mine", "mine");
        mine.AddComponent<Collider>();
        Resources.Register(mine);
        // The explosion prefab has no component beyond its Transform.
        Resources.Register(new GameObject("exp"));
        // The array index is the level number: 0 is the menu, 1 a race, 2 the help scene, and 3 to
        // 6 are more races built the same way as 1.
        Application.scenes = new Action[] { MenuScene, RaceScene, HelpScene, RaceScene, RaceScene, RaceScene, RaceScene };
        // Set back to 1 so that a restart after a paused run starts with time running; Frame
        // scales every step by this value.
        Time.timeScale = 1;
        Application.LoadLevel(0);
        // One call is enough here. The frame applies the pending load of scene 0 and returns true,
        // so Frames runs another, in which the menu's behaviours get Start.
        Frames(1);
    }

    // Runs one command line and returns what the host prints after it.
    public static string Run(string line)
    {
        // A blank line leaves no words, so words[0] throws and the catch below reports the line as
        // an error.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every command except wait advances the game one frame after it acts.
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "click":
                    // If the object is missing, Find returns null and the call throws; that is
                    // reported as an error.
                    GameObject.Find(words[1]).SendMessage(words[2]);
                    break;
                case "key":
                    // The key counts as released only during the next frame, because Frame clears
                    // it at the end.
                    Input.Release(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "wait":
                    // Seconds become 0.02-second frames, rounded: wait 0.9 gives 45 frames. Wait 0
                    // gives none, so it only reads the status.
                    frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / 0.02);
                    break;
                case "enter":
                    // Stands in for a collision. The first object gets OnTriggerEnter with the
                    // second's Collider, as if it drove into it.
                    GameObject.Find(words[1]).SendMessage("OnTriggerEnter", GameObject.Find(words[2]).GetComponent<Collider>());
                    break;
                case "speed":
                    Transform car = GameObject.Find(words[1]).transform;
                    // The velocity points along the car's forward, which comes from its pitch and
                    // heading; roll does not change it.
                    car.rigidbody.velocity = car.forward * float.Parse(words[2], CultureInfo.InvariantCulture);
                    break;
                case "roll":
                    Transform rolled = GameObject.Find(words[1]).transform;
                    Vector3 angles = rolled.eulerAngles;
                    // Only the roll is replaced. Euler wraps it into 0 to 360, so roll -90 is
                    // stored as 270.
                    rolled.rotation = Quaternion.Euler(angles.x, angles.y, float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                default:
                    // An unknown command runs no frame and prints the error line.
                    throw new FormatException();
            }
            // An exception thrown by a script during these frames is also caught. So the error
            // line can follow a command whose effects already happened.
            Frames(frames);
        }
        catch (Exception)
        {
            return "error: cannot run '" + line + "'\n";
        }
        string status = "level " + Application.loadedLevel + " state " + States.GameState + " timeScale " + Time.timeScale
            + " best " + States.BestScore + "\n";
        foreach (string panel in new[] { "Win", "Lose" })
        {
            // Find sees only active objects, and race scenes create both panels inactive. So a
            // panel line appears only once the game shows that panel.
            if (GameObject.Find(panel) != null)
            {
                status += panel + " panel\n";
            }
        }
        foreach (string label in labels)
        {
            GameObject found = GameObject.Find(label);
            if (found != null)
            {
                status += "  " + label + ": " + found.GetComponent<UILabel>().text + "\n";
            }
        }
        return status;
    }

    // Each frame that loads a scene is followed by one more, so the new scene has started.
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Frame returns true after a scene load, so frames repeat until one ends without
            // loading.
            while (Application.Frame())
            {
            }
        }
    }

    static GameObject Make(string name, string tag)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.tag = tag;
        return gameObject;
    }

    static UILabel Label(string name, string text)
    {
        // AddComponent runs the label's Awake before the text is set.
        UILabel label = new GameObject(name).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    static void MenuScene()
    {
        new GameObject("Menu").AddComponent<Menu>();
        new GameObject("FSBannerP").AddComponent<FSBannerP>();
    }

    static void RaceScene()
    {
        Menu menu = new GameObject("Menu").AddComponent<Menu>();
        // The result panels are made inactive at once, so they stay hidden and unfindable until
        // the game turns one on.
        menu.Win = new GameObject("Win");
        menu.Win.SetActive(false);
        menu.Lose = new GameObject("Lose");
        menu.Lose.SetActive(false);
        // One Player car and three Enemy cars; only the Player gets the HUD labels.
        Car("Player", "Player");
        Car("Enemy1", "Enemy");
        Car("Enemy2", "Enemy");
        Car("Enemy3", "Enemy");
        // The checkpoints are plain colliders; the game sees them only when an enter command is
        // sent.
        Make("halfWay", "halfWay").AddComponent<Collider>();
        Make("finish", "finish").AddComponent<Collider>();
    }

    /// <summary>
    /// AddComponent calls Awake and OnEnable at once. So fields set after it, such as
    /// mineSpwnerPoint and the labels, are seen by Start on the next frame but not by Awake. Enemy
    /// cars keep those label fields null.
    /// </summary>
    static void Car(string name, string tag)
    {
        GameObject car = Make(name, tag);
        car.AddComponent<Rigidbody>();
        car.AddComponent<Collider>();
        car.AddComponent<CarController>();
        car.AddComponent<WaypointProgressTracker>();
        Guns guns = car.AddComponent<Guns>();
        guns.mineSpwnerPoint = car.transform;
        LapCounter lapCounter = car.AddComponent<LapCounter>();
        car.AddComponent<Respawner>();
        if (tag == "Player")
        {
            guns.missileText = Label("Missiles", "");
            guns.bombText = Label("Mines", "");
            lapCounter.posText = Label("Position", "Position: 1");
            lapCounter.lapText = Label("Lap", "Lap: 1");
        }
    }

    static void HelpScene()
    {
        // A full race scene plus the tutorial objects, wired to the player's car.
        RaceScene();
        GameObject player = GameObject.Find("Player");
        InGameHelp help = new GameObject("Help").AddComponent<InGameHelp>();
        help.letMeExplain = Label("Caption", "");
        // Only Gas and Brake get an AxisTouchButton.
        help.gas = Button("Gas", true);
        help.brake = Button("Brake", true);
        help.bomb = Button("Bomb", false);
        help.rocket = Button("Rocket", false);
        help.repeat = Button("Repeat", false);
        help.tilt = new GameObject("Tilt").AddComponent<UISprite>();
        // The tilt hint starts hidden.
        help.tilt.gameObject.SetActive(false);
        help.ggController = player.GetComponent<CarController>();
        help.gun = player.GetComponent<Guns>();
    }

    static UIButton Button(string name, bool axis)
    {
        GameObject button = new GameObject(name);
        button.AddComponent<UISprite>();
        if (axis)
        {
            button.AddComponent<AxisTouchButton>();
        }
        return button.AddComponent<UIButton>();
    }
}
