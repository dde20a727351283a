// The start: does the host's part for the scripts on the stand-in engine. It builds the scene they
// expect, runs its frames in real time and reads one command a line from standard input.
// Usage: Example [mocap|old] [address]
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Hips must stay first: Build parents Hips to Root and looks each later bone up by the name
    /// "Hips", so every other bone becomes a direct child of Hips. In the mocap scene each name
    /// must also be a public Transform field of ReadDate, since Build assigns those fields by
    /// reflection.
    /// </summary>
    public static readonly string[] Bones = { "Hips", "RightUpLeg", "RightLeg", "RightFoot", "LeftUpLeg", "LeftLeg", "LeftFoot", "Spine", "Spine1", "Spine2", "Spine3", "Neck", "Head", "RightShoulder", "RightArm", "RightForeArm", "RightHand", "LeftShoulder", "LeftArm", "LeftForeArm", "LeftHand" };
    /// <summary>
    /// One frame is 1/60 s of engine time and, through Frame, the same span of real sleep, so "wait
    /// 0.5" runs about 30 frames, plus the one that follows every command.
    /// </summary>
    private const float Step = 1f / 60;

    static void Main(string[] args)
    {
        Build(args.Length > 0 ? args[0] : "mocap", args.Length > 1 ? args[1] : "127.0.0.1");
        string line;
        // End of input ends the loop just as "quit" does, and both lead to Engine.Quit, which
        // sends OnDisable to the enabled behaviours.
        while ((line = Console.ReadLine()) != null && line != "quit")
        {
            // Words are split on single spaces, so an empty line gives one empty word and the help
            // text.
            string[] words = line.Split(' ');
            switch (words[0])
            {
                case "wait":
                    // The invariant culture makes "0.5" parse with a dot whatever the system's
                    // locale.
                    for (float t = 0; t < float.Parse(words[1], CultureInfo.InvariantCulture); t += Step) Frame();
                    break;
                case "key":
                    // Only KeyCode names parse; the key counts for the frame at the end of this
                    // pass, which then clears it.
                    Engine.keyDown = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                    break;
                case "click":
                    // All text after "click " is the button text, spaces included; GUI.Button
                    // returns true for the button drawn with exactly that text in the next frame.
                    Engine.pressed = line.Substring(words[0].Length + 1);
                    break;
                case "touch":
                    Engine.Touch(GameObject.Find(words[1]), GameObject.Find(words[2]));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("commands: wait S, key Space, click TEXT, touch A B, show, quit");
                    break;
            }
            // Each command, the help text included, is followed by one frame, and that frame is
            // when a key or click takes effect.
            Frame();
        }
        Engine.Quit();
    }

    /// <summary>
    /// Sleeping one step after each engine step keeps engine time roughly in line with real time.
    /// </summary>
    static void Frame()
    {
        Engine.Frame(Step);
        Thread.Sleep(TimeSpan.FromSeconds(Step));
    }

    /// <summary>
    /// Lists each object in creation order with its parent's name or "-", its world position, its
    /// local angles and, where it has a UILabel, the label text; then the texts drawn by the last
    /// frame's OnGUI.
    /// </summary>
    static void Show()
    {
        foreach (GameObject o in Engine.Objects)
        {
            Transform parent = o.transform.parent;
            UILabel label = o.GetComponent<UILabel>();
            Console.WriteLine("{0} parent={1} position={2} angles={3}{4}", o.name, parent == null ? "-" : parent.gameObject.name,
                o.transform.position, o.transform.localEulerAngles, label == null ? "" : " label=\"" + label.text + "\"");
        }
        Console.WriteLine("GUI: " + string.Join(" | ", Engine.drawn));
    }

    /// <summary>
    /// The parent is set before the position, so the position is local to the parent: Head at (0,
    /// 0.6, 0) under Hips at (0, 1, 0) ends at world height 1.6. Setting the parent afterwards
    /// would keep the world position instead.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, Vector3 position = default(Vector3))
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent == null ? null : parent.transform;
        o.transform.localPosition = position;
        return o;
    }

    /// <summary>The scene `mocap` (TCPClient with ReadDate, hands, items, playlist, labels, VR camera) or `old` (TCPClientOld with ReadDataOld).</summary>
    public static void Build(string scene, string ip)
    {
        GameObject root = Obj("Root");
        foreach (string bone in Bones)
            Obj(bone, bone == "Hips" ? root : GameObject.Find("Hips"), new Vector3(0, bone == "Hips" ? 1 : bone == "Head" ? 0.6f : 0, 0));
        GameObject device = Obj("Device");
        TCPClinetP p = device.AddComponent<TCPClinetP>();
        p.shoot = device.AddComponent<Shoot>();
        p.shoot.robot = root;
        // GetStyle("Font") finds this one custom style; any other style name gives null.
        p.shoot.mySkin = new GUISkin { customStyles = new[] { new GUIStyle { name = "Font" } } };
        p._centreOfGravity = Obj("Marker").transform;
        // The old scene ends after the skeleton, device and client: it has no hands, items,
        // playlist, labels or cameras, and ReadDataOld gets no bone fields here.
        if (scene == "old")
        {
            TCPClientOld old = Obj("Client").AddComponent<TCPClientOld>();
            old.ipStr = ip;
            old.rd1 = root.AddComponent<ReadDataOld>();
            old.rd = new ReadDataOld[0];
            old.targetP = device;
            return;
        }
        ReadDate rd = root.AddComponent<ReadDate>();
        // GetField returns null for a bone name with no such public field, and SetValue then
        // throws.
        foreach (string bone in Bones) typeof(ReadDate).GetField(bone).SetValue(rd, GameObject.Find(bone).transform);
        rd.Root = root.transform;
        TCPClient client = Obj("Client").AddComponent<TCPClient>();
        client.ipStr = ip;
        client.rd1 = rd;
        client.targetP = device;

        // The thumb names differ between the hands, and the tests expect held items under exactly
        // these names. Each hand gets its thumb and a collider object carrying FingerCheck, both
        // directly under the hand bone.
        Hand("RightHand", "Character1_RightHandThumb1", HandStyle.右手);
        Hand("LeftHand", "LeftHandThumb1", HandStyle.左手);
        ItemCheck incense = Item("Incense", ItemStyle.香烛, new Vector3(0.5f, 1, 1), new Vector3(0.02f, 0.3f, 0.02f));
        incense.TargetPosition = new Vector3(-0.5f, 0.9f, 1.2f);
        Item("WineCup", ItemStyle.酒杯, new Vector3(0.8f, 1, 1), new Vector3(0.08f, 0.1f, 0.08f)).TargetPosition = new Vector3(0, 0.85f, 0);
        // The Table's box spans x 0.4 to 1.6, y 0 to 0.8 and z 1.2 to 1.8 around its position.
        Target("Burner", TargetStyle.香炉, new Vector3(-0.5f, 0.4f, 1.2f), new Vector3(0.3f, 0.8f, 0.3f));
        Target("Table", TargetStyle.桌子, new Vector3(1, 0.4f, 1.5f), new Vector3(1.2f, 0.8f, 0.6f));

        PlayAnimation play = Obj("Playlist").AddComponent<PlayAnimation>();
        play.AnimationObjs = new[] { Obj("Bow"), Obj("Offer") };
        play.AnimationName = new[] { "Bow", "Offer" };
        play.AnimationTime = new[] { 2f, 2f };
        // The playlist test shows Bow at once and Offer one second after Bow's 2 s end.
        play.WaitTime = new[] { 0f, 1f };
        play.AnimationPos = new Vector3(0, 0, 3);
        play.AnimationLabel = Obj("PlaylistLabel").AddComponent<UILabel>();
        play.LabelPos = new Vector3(0, 300, 0);

        Camera main = Obj("Main Camera", null, new Vector3(0, 1, -10)).AddComponent<Camera>();
        Camera ui = Obj("UI Camera").AddComponent<Camera>();
        // With size 384 and aspect 4/3 the UI camera's view spans 1024 by 768 units, the stub
        // Screen's size, so its units match pixels; the main camera keeps the defaults and spans
        // 10 by 10 units.
        ui.orthographicSize = 384;
        ui.aspect = 4f / 3;
        // ItemLabel is a child of the UI camera, which sits at the origin, so its local position
        // equals its position in UI units.
        GameObject itemLabel = Obj("ItemLabel", ui.gameObject);
        itemLabel.AddComponent<UILabel>().text = "Incense";
        ChangeUILabelPos follow = itemLabel.AddComponent<ChangeUILabelPos>();
        follow.mTarget = incense.transform;
        follow.mMainCamera = main;
        follow.mUICamera = ui;
        // The target is the Head, 1.6 above Root.
        Obj("VRCamera").AddComponent<VRCameraHandler>().Target = GameObject.Find("Head").transform;
    }

    static void Hand(string bone, string thumb, HandStyle style)
    {
        GameObject hand = GameObject.Find(bone);
        Obj(thumb, hand);
        GameObject finger = Obj(bone + "Collider", hand);
        finger.AddComponent<BoxCollider>();
        finger.AddComponent<FingerCheck>().MyStyle = style;
    }

    static ItemCheck Item(string name, ItemStyle style, Vector3 position, Vector3 size)
    {
        GameObject o = Obj(name, null, position);
        o.AddComponent<BoxCollider>().size = size;
        ItemCheck item = o.AddComponent<ItemCheck>();
        item.MyStyle = style;
        item.RightPosition = item.LeftPosition = new Vector3(0, 0.05f, 0);
        item.RightRot = new Vector3(0, 90, 0);
        item.LeftRot = new Vector3(0, -90, 0);
        return item;
    }

    static void Target(string name, TargetStyle style, Vector3 position, Vector3 size)
    {
        GameObject o = Obj(name, null, position);
        o.AddComponent<BoxCollider>().size = size;
        o.AddComponent<TargetItem>().MyStyle = style;
    }
}
