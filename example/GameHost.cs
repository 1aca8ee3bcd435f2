// The host's part, which the Unity engine plays in a real build: it builds the game's scene in code,
// as the scene file would hold it, runs the stand-in engine's frames at 60 a second of game time,
// and drives its input from commands.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class GameHost
{
    /// <summary>
    /// One frame's game time. Run turns seconds into frames by rounding, so Run(0.5) runs 30 frames
    /// and Run(0.005), which is 0.3 frames, runs none.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>
    /// Parent of the player and of both templates. Status counts its active children other than the
    /// player, those tagged Food as foods and the rest as npcs.
    /// </summary>
    public readonly GameObject Actors;
    public readonly Actor Player;
    public readonly ActorManager Manager;
    public readonly GameRuntime Runtime;
    public readonly Camera Camera;
    public readonly RectTransform MoveArea;
    public readonly EnergyBar EnergyBar;
    public readonly DialogManager Dialog;

    public GameHost()
    {
        // Clears the engine's static scene, coroutines, contacts, time and input first, so a host
        // built after another starts at frame zero with nothing of the earlier scene left running.
        Engine.Reset();
        GameObject map = new GameObject("Map", typeof(GameMap));
        map.transform.localScale = new Vector3(100, 60, 1);

        Actors = new GameObject("Actors");
        Player = Child(Actors, "Player", typeof(Actor), typeof(PlayerController), typeof(CircleCollider2D),
            typeof(Rigidbody2D), typeof(MeshRenderer)).GetComponent<Actor>();
        GameObject npc = Child(Actors, "NpcTemplate", typeof(Actor), typeof(NpcActorController), typeof(CircleCollider2D),
            typeof(Rigidbody2D), typeof(MeshRenderer));
        GameObject food = Child(Actors, "FoodTemplate", typeof(Actor), typeof(FoodView), typeof(MeshRenderer),
            typeof(CircleCollider2D));
        // The Food tag is what Status counts as food. The template is switched off so that it
        // neither runs nor is counted, since frames and trigger checks only take in active
        // objects.
        food.tag = "Food";
        food.GetComponent<Actor>().isFood = true;
        food.SetActive(false);

        Manager = new GameObject("ActorManager", typeof(ActorManager)).GetComponent<ActorManager>();
        // ActorManager gets the player and both templates through fields, which are set here
        // before any frame runs Start on it.
        Manager.PlayerObject = Player;
        Manager.NpcTempate = npc.GetComponent<Actor>();
        Manager.FoodTemplate = food.GetComponent<Actor>();

        GameObject cameraObject = new GameObject("Camera", typeof(Camera), typeof(FollowCamera));
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera = cameraObject.GetComponent<Camera>();
        Camera.orthographicSize = 7;
        // The aspect matches the 800 by 480 UI below.
        Camera.aspect = 800f / 480f;

        Runtime = new GameObject("GameRuntime", typeof(GameRuntime)).GetComponent<GameRuntime>();
        Runtime.Listeners = new[] { Manager.gameObject, cameraObject };

        // The UI of an 800 by 480 screen, in pixels from the bottom left.
        GameObject canvas = new GameObject("Canvas");
        GameObject stick = Child(canvas, "Joystick", typeof(JoystickHelper), typeof(DirectionController));
        DirectionController direction = stick.GetComponent<DirectionController>();
        // The drag command presses at this rectangle's position and moves the pointer from there.
        MoveArea = direction.MoveArea = Panel(stick, "MoveArea", 200, 240, 400, 480);
        direction.ShootPressButton = Panel(stick, "ShootPress", 720, 80, 120, 120);
        direction.ShootReleaseButton = Panel(stick, "ShootRelease", 720, 80, 120, 120);
        direction.MoveObj = Panel(stick, "MoveObj", 100, 100, 60, 60).gameObject;
        direction.MovePointer = Panel(direction.MoveObj, "MovePointer", 100, 100, 20, 20).gameObject;

        EnergyBar = Child(canvas, "EnergyBar", typeof(EnergyBar)).GetComponent<EnergyBar>();
        EnergyBar.frontBar = Panel(EnergyBar.gameObject, "Front", 400, 460, 200, 10);
        EnergyBar.NoEnergyLabel = Child(EnergyBar.gameObject, "NoEnergy");

        Dialog = Child(canvas, "Dialog", typeof(DialogManager)).GetComponent<DialogManager>();
        Dialog.Panel = Panel(Dialog.gameObject, "Panel", 400, 240, 400, 240).gameObject;
        Dialog.Message = Child(Dialog.Panel, "Message", typeof(Text)).GetComponent<Text>();
        // Hidden until the dialog is shown. Status reports whether the panel is active and what
        // its message says.
        Dialog.Panel.SetActive(false);
    }

    static GameObject Child(GameObject parent, string name, params System.Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.parent = parent.transform;
        return go;
    }

    static RectTransform Panel(GameObject parent, string name, float x, float y, float width, float height)
    {
        RectTransform rt = (RectTransform)Child(parent, name, typeof(RectTransform)).transform;
        rt.position = new Vector3(x, y, 0);
        rt.sizeDelta = new Vector2(width, height);
        return rt;
    }

    // Runs frames until that much game time has passed, or until Application.Quit.
    public void Run(float seconds)
    {
        // Stops at once when a frame requests quit, so a quit ends the rest of a wait. A time of
        // zero or below runs no frame.
        for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0 && !Engine.quitRequested; i--)
        {
            Engine.Frame(FrameTime);
        }
    }

    // Runs one command; gives the line to print, or null.
    public string Execute(string command)
    {
        // Runs of spaces count as one, and an empty command falls to the default error. A missing
        // argument throws IndexOutOfRangeException and a bad number throws FormatException, both
        // of which Program reports.
        string[] words = command.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length == 0 ? "" : words[0])
        {
            case "wait": Run(Number(words[1])); break;
            case "start": Runtime.StartGame(); break;
            case "continue": Runtime.ContinueGame(); break;
            case "menu": Runtime.PrepareGame(); break;
            // Presses the left button at the move area's position and runs one frame, so that
            // frame sees the press going down there. The pointer then moves by the offset, so
            // 'drag 50 -20' puts it 50 right and 20 down. The next frame run reads that position,
            // and the button stays held until release.
            case "drag":
                Vector3 centre = MoveArea.position;
                Input.mousePosition = centre;
                Input.SetMouseButton(0, true);
                Run(FrameTime);
                Input.mousePosition = centre + new Vector3(Number(words[1]), Number(words[2]), 0);
                break;
            case "release": Input.SetMouseButton(0, false); break;
            // Any other argument fails the guard and reaches the default, which reports the
            // command as unknown.
            case "boost" when words.Length == 2 && (words[1] == "on" || words[1] == "off"):
                Input.SetKey(KeyCode.K, words[1] == "on");
                break;
            case "rate": GameUtils.RateGame(); break;
            case "quit": GameUtils.AskForQuit(); break;
            case "yes": Dialog.OnYesClick(); break;
            case "no": Dialog.OnNoClick(); break;
            case "status": return Status();
            default: return "error: unknown command '" + command + "'";
        }
        return null;
    }

    static float Number(string word)
    {
        // Invariant culture reads '0.5' with a decimal point whatever the machine's locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    public string Status()
    {
        int npcs = 0, foods = 0;
        foreach (Transform child in Actors.transform)
        {
            // Leaves out the inactive food template, any other inactive actor, and the player.
            if (!child.gameObject.activeInHierarchy || child == Player.transform) continue;
            if (child.tag == "Food") foods++;
            else npcs++;
        }
        Vector3 player = Player.transform.localPosition, camera = Camera.transform.position;
        // Invariant culture keeps decimal points in the numbers. Newlines in the message are
        // written as \n so the status stays on one line.
        return string.Format(CultureInfo.InvariantCulture,
            "state={0} x={1:0.00} y={2:0.00} radius={3:0.00} score={4} kills={5} energy={6:0.0} protect={7:0.00} active={8}"
            + " camera.x={9:0.00} camera.y={10:0.00} camera.size={11:0.00} energybar={12:0.00} noenergy={13}"
            + " npcs={14} foods={15} dialog={16} text={17}",
            Runtime.state, player.x, player.y, Player.Radius, Player.Score, Player.Kills, Player.Energy, Player.ProtectTimer,
            Player.gameObject.activeInHierarchy, camera.x, camera.y, Camera.orthographicSize,
            EnergyBar.frontBar.localScale.x, EnergyBar.NoEnergyLabel.activeInHierarchy, npcs, foods,
            Dialog.Panel.activeInHierarchy, Dialog.Message.text == null ? "" : Dialog.Message.text.Replace("\n", "\\n"));
    }
}
