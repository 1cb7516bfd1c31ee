// The start: does what Unity's player does with this game. It builds the scene that the scripts
// expect, then runs the frame loop on commands read from standard input, one a line, until the end
// of input or until the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Ships ship = Build();
        string line;
        // quit is tested before each read, so a command that quits the application stops the loop
        // without consuming another line.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Execute(ship, line);
        }
    }

    /// <summary>
    /// The scene: its objects, components, public fields, tags, colliders and prefabs. Every other
    /// script is reached through the ship's fields.
    /// </summary>
    public static Ships Build()
    {
        // Reset must come before the first new GameObject: each constructor adds itself to
        // Engine.objects, and clearing afterwards would drop it from the scene.
        Engine.Reset();
        GameObject cameras = new GameObject("camera");
        cameras.transform.position = new Vector3(0, 0, -10);
        cameras.AddComponent<Camera>();

        GameObject player = new GameObject("ship") { tag = "Player" };
        player.transform.position = new Vector3(-0.08000001f, 0.18f, -0.1199999f);
        Ships ship = player.AddComponent<Ships>();
        player.AddComponent<CharacterController>().size = new Vector3(0.5f, 0.5f, 0.5f);
        ship.ship = new Sprite { name = "ship" };
        player.AddComponent<SpriteRenderer>().sprite = ship.ship;
        for (int i = 0; i < 8; i++)
        {
            ship.explo[i] = new Sprite { name = "explosion " + (i + 1) };
        }
        ship.cameras = cameras;
        ship.shield = Panel("shield", false);
        ship.shield.tag = "Finish";
        // Parented after creation, the shield keeps a zero localPosition, so it sits at the ship's
        // position and moves with it; while inactive, its 1.5 box takes no part in collisions.
        ship.shield.transform.parent = player.transform;
        ship.shield.AddComponent<Collider>().size = new Vector3(1.5f, 1.5f, 1.5f);
        ship.shieldbt = Panel("shield button", true);
        ship.shcooltime = Panel("shield cooldown", false, "30 s");
        ship.shieldcooltime = ship.shcooltime.GetComponent<Text>();
        ship.time = Panel("time", true, "0.00").GetComponent<Text>();
        ship.stagetext = Panel("wave", true, "wave 1").GetComponent<Text>();

        ship.manager = new GameObject("game manager");
        Gamemanager manager = ship.manager.AddComponent<Gamemanager>();
        manager.eff = ship.manager.AddComponent<AudioSource>();
        manager.bgsound = ship.manager.AddComponent<AudioSource>();
        manager.booom = new AudioClip { name = "boom" };
        manager.shi = new AudioClip { name = "shield" };
        manager.re1 = new AudioClip { name = "result" };
        manager.newre = new AudioClip { name = "new record" };
        manager.bg = new AudioClip { name = "background" };
        manager.player = player;
        manager.totalre = Panel("result", false);
        manager.resultani = Panel("result frame", true);
        // resultani is active itself but stays hidden while its parent totalre is inactive, and it
        // appears once totalre is shown.
        manager.resultani.transform.parent = manager.totalre.transform;
        manager.newrec = Panel("new record", false, "new record");
        manager.a1 = Panel("best label", false, "best");
        manager.a2 = Panel("best", false, "00:00.00");
        manager.t1 = Panel("round time label", false, "time");
        manager.t2 = Panel("round time", false, "00:00.00");
        manager.bts = Panel("result buttons", false);
        manager.quit = Panel("quit dialog", false, "quit?");
        manager.quit2 = Panel("quit buttons", false);
        string[] infos = { "vibration on", "vibration off", "sound on", "sound off" };
        for (int i = 0; i < 4; i++)
        {
            // The sprite order is fixed: indexes 0 and 1 are vibration on and off, and 2 and 3 are
            // sound on and off; q1 and q2 below start on indexes 0 and 2.
            manager.infos[i] = new Sprite { name = infos[i] };
        }
        manager.q1 = Panel("vibration button", true);
        manager.q1.AddComponent<SpriteRenderer>().sprite = manager.infos[0];
        manager.q2 = Panel("sound button", true);
        manager.q2.AddComponent<SpriteRenderer>().sprite = manager.infos[2];
        manager.ads = new GameObject("ads");
        manager.ads.AddComponent<AdmobAds>();

        ship.Uimanager = manager.uimanager = new GameObject("ui");
        UIManager ui = ship.Uimanager.AddComponent<UIManager>();
        ui.move1 = Panel("panel 1", true);
        ui.move1.transform.position = new Vector3(-4.929967f, 0, 0);
        ui.move2 = Panel("panel 2", true);
        ui.move2.transform.position = new Vector3(0, -1.824104f, 0);
        ui.names = Panel("title", true, "");
        ui.bts = Panel("menu buttons", true);
        ui.bts.transform.position = new Vector3(0, -6.75f, 0);
        ui.info = Panel("info", false);
        ui.info2 = Panel("info close", false);
        ui.a1 = Panel("info best", true);
        ui.a2 = Panel("info total", true);
        ui.a1.AddComponent<TextMesh>();
        ui.a2.AddComponent<TextMesh>();
        // The chained assignment parents both info texts to info, which starts inactive, so they
        // stay hidden until info is shown.
        ui.a1.transform.parent = ui.a2.transform.parent = ui.info.transform;

        // Walls just outside the spawn lines, so a new dot touches none.
        Box(new GameObject("wall left") { tag = "Finish" }, -8.7f, 0, 2, 30);
        // Each box is centred on its position: the left wall spans x from -9.7 to -7.7, and the
        // bottom wall spans y from -8.65 to -6.65.
        Box(new GameObject("wall right") { tag = "Finish" }, 11.6f, 0, 2, 30);
        Box(new GameObject("wall top") { tag = "Finish" }, 0, 6.75f, 30, 2);
        Box(new GameObject("wall bottom") { tag = "Finish" }, 0, -7.65f, 30, 2);

        // Prefabs are outside Engine.objects, so they never update, collide or count as dots; only
        // copies made by Instantiate join the scene. The bit prefab is reachable only through the
        // square's Explosion.dots.
        manager.dot = Prefab("dot", 0.2f);
        manager.dot.AddComponent<Spawndots>();
        GameObject bit = Prefab("bit", 0.1f);
        bit.AddComponent<Dots>();
        manager.square = Prefab("square", 0.3f);
        manager.square.AddComponent<Explosion>().dots = bit;
        return ship;
    }

    private static GameObject Panel(string name, bool active, string text = null)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(active);
        // A null text means no Text component, while the title passes "" to get a Text that starts
        // empty.
        if (text != null)
        {
            panel.AddComponent<Text>().text = text;
        }
        return panel;
    }

    private static void Box(GameObject obj, float x, float y, float width, float height)
    {
        obj.transform.position = new Vector3(x, y, 0);
        obj.AddComponent<Collider>().size = new Vector3(width, height, 1);
    }

    /// <summary>
    /// A prefab is kept out of the scene. The mass makes a dot cross the screen in a few seconds.
    /// </summary>
    private static GameObject Prefab(string name, float size)
    {
        GameObject prefab = new GameObject(name) { tag = "Dot" };
        // The constructor has just added the prefab to the scene, so it is taken out again here.
        Engine.objects.Remove(prefab);
        // With mass 0.1, each AddForce raises velocity by the force times 0.2 (0.02 / 0.1), so a
        // force of 1 adds 0.2 units per second.
        prefab.AddComponent<Rigidbody>().mass = 0.1f;
        Box(prefab, 0, 0, size, size);
        return prefab;
    }

    /// <summary>
    /// One command: the buttons as the scene wires them, the joystick, the back key, time passing,
    /// and show, which prints the screen.
    /// </summary>
    public static void Execute(Ships ship, string line)
    {
        // Runs of spaces are ignored; an empty or blank line yields no words, so FirstOrDefault
        // gives null and the command does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Gamemanager manager = ship.manager.GetComponent<Gamemanager>();
        UIManager ui = ship.Uimanager.GetComponent<UIManager>();
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "start":
                ui.CallStart();
                ship.Startss();
                break;
            case "move":
                // Both axes must be given as invariant-culture numbers such as 0.5. They stay set
                // after this command, so the stick is held through later waits until the next
                // move.
                CnControls.CnInputManager.axes["Horizontal"] = float.Parse(words[1], CultureInfo.InvariantCulture);
                CnControls.CnInputManager.axes["Vertical"] = float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case "wait":
                // Runs round(seconds / 0.02) frames and stops early on quit: wait 1 gives 50
                // frames, and wait 0.005 gives none.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "shield":
                ship.ShieldAct();
                // Besides ShieldAct, the command itself hides the shield button and shows the
                // cooldown panel.
                ship.shieldbt.SetActive(false);
                ship.shcooltime.SetActive(true);
                break;
            case "exit":
                manager.ResultExit();
                break;
            case "info":
                ui.Infocall();
                break;
            case "close":
                ui.Xxx();
                break;
            case "rank":
                manager.RankGo();
                break;
            case "achievements":
                manager.ShowAchieve();
                break;
            case "vibe":
                manager.VibeOnoff();
                break;
            case "sound":
                manager.SoundOnoff();
                break;
            case "escape":
                Input.escape = true;
                // One frame runs so that Update scripts see GetKeyDown(Escape) as true; the frame
                // clears the flag after the Updates and also advances time by 0.02 s.
                Engine.Frame();
                break;
            case "no":
                manager.QuitNo();
                break;
            case "yes":
                ui.QuitYes();
                break;
            case "rate":
                manager.OpUrl();
                break;
            case "banner":
                manager.ads.GetComponent<AdmobAds>().CallBanner();
                break;
            case "teset":
                ui.Teset();
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// Every active object but the dots, with its position, text and sprite, then the dot count.
    /// </summary>
    private static void Show()
    {
        Console.WriteLine("screen at " + Engine.time.ToString("F2", CultureInfo.InvariantCulture) + " s:");
        // Tag Dot covers the dot, bit and square prefabs and their copies, since Instantiate
        // copies the tag, so none of them is listed here.
        foreach (GameObject obj in Engine.objects.Where(o => o.activeInHierarchy && o.tag != "Dot"))
        {
            Text text = obj.GetComponent<Text>();
            TextMesh mesh = obj.GetComponent<TextMesh>();
            SpriteRenderer sprite = obj.GetComponent<SpriteRenderer>();
            Console.WriteLine("  " + obj.name + " at " + obj.transform.position
                + (text != null ? " \"" + text.text + "\"" : "")
                + (mesh != null ? " \"" + mesh.text + "\"" : "")
                + (sprite != null ? " sprite " + sprite.sprite.name : ""));
        }
        // The count uses FindGameObjectsWithTag, so it includes active, undestroyed bits and
        // squares as well as dots.
        Console.WriteLine("  dots: " + GameObject.FindGameObjectsWithTag("Dot").Length);
    }
}
