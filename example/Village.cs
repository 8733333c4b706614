// The host's part: the village scene built in code (no art), as the Unity scene would hold it, with the
// prefabs the network instantiates; Photon runs in offline mode, as PUN does without a server. Run plays
// a short village session through the frame loop.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the village scene and plays a session in it. Find, Chat, Cheat and Utility look objects
/// up by their scene paths, so Build must run before any of them; Run calls Build first.
/// </summary>
public static class Village
{
    // Builds the village, joins in offline mode and spawns the player through the network; returns the player.
    public static GameObject Build()
    {
        Engine.Reset();
        // Directory.CreateTempSubdirectory makes a new, uniquely named folder on each call, so
        // every build starts with an empty data path.
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        new GameObject("EventSystem", typeof(EventSystem));
        // A 400 by 1 by 400 box centred at y = -0.5 has its top face at y = 0, just below the
        // player spawned at y = 1.
        Place(new GameObject("Ground", typeof(BoxCollider)), new Vector3(0, -0.5f, 0), new Vector3(400, 1, 400));
        Place(new GameObject("ENVIRO_SPAWN_Ship"), new Vector3(30, 0, 60), Vector3.one);
        for (int i = 0; i < 6; i++)
        {
            // The six markers are spaced 8 apart along x: i = 0 gives x = -20 and i = 5 gives x =
            // 20, all at y = 1 and z = -30, named Obj980 to Obj985.
            Place(new GameObject("ENVIRO_SPAWN_Obj98" + i), new Vector3(-20 + 8 * i, 1, -30), Vector3.one);
        }

        // The UI the connected player finds under the Canvas.
        Transform canvas = new GameObject("Canvas").transform;
        Make("InfoObject", canvas, typeof(Text));
        // Make returns the new object, so the inner call makes P_MENU under the Canvas and the
        // outer call makes Panel under P_MENU.
        Transform menu = Make("Panel", Make("P_MENU", canvas)).transform;
        // The names are kept exactly as written, because the objects are looked up by name.
        foreach (string button in new[] { "Resume", "Disconnect", "QuitToDeskop" })
        {
            Make(button, menu, typeof(Button));
        }
        Make("Players", menu, typeof(Text));
        // The creations panel is deactivated only after its children are made. Find can still
        // reach them, because it walks through FindChild.
        GameObject creations = Make("_CREATIONS", canvas);
        Make("Viewport", Make("Contentas", creations.transform, typeof(ScrollRect)));
        Make("Close", creations.transform, typeof(Button));
        creations.SetActive(false);
        // The cheats field starts hidden, and Cheat writes into it through Find.
        Make("Cheats", canvas, typeof(InputField)).SetActive(false);
        GameObject chat = Make("CHAT", canvas, typeof(PhotonView), typeof(Chat_Controller));
        Make("ChatEntry", chat.transform, typeof(InputField));
        // Chat reads the Text of Content's first child, and this Text is the only child Content
        // gets.
        Make("Text", Make("Content", chat.transform), typeof(Text));
        GameObject tasks = Make("TASKS", canvas);
        Make("LEVEL", tasks.transform, typeof(Text));
        GameObject taskList = Make("Content", Make("Viewport", Make("Scroll View", tasks.transform)));
        // The task list runs TASK_1 to TASK_12, one entry for each of the 12 entries of My_TASKS
        // set below.
        for (int i = 1; i <= 12; i++)
        {
            Make("img", Make("TASK_" + i, taskList.transform), typeof(Image));
        }
        Make("TASK_Completed", canvas, typeof(Animation), typeof(AudioSource));
        GameObject utilities = Make("UTILITIES", canvas);
        GameObject items = Make("Content", Make("Viewport", Make("Scroll View", utilities.transform)));
        for (int i = 1; i <= 5; i++)
        {
            // Each of the five slots holds an ITEM button and a Raycaster. The Raycaster is
            // created active, and Utility clicks the button only when the Raycaster is inactive.
            GameObject item = Make("ITEM_" + i, items.transform);
            Make("ITEM", item.transform, typeof(Button));
            Make("Raycaster", item.transform);
        }
        // The panel is hidden after its items are made, so Utility clicks nothing until the panel
        // shows again.
        utilities.SetActive(false);
        Make("Credits", canvas);
        GameObject creditsCamera = new GameObject("CreditsCamera", typeof(Camera), typeof(Animation));

        // The prefabs the network instantiates, by name.
        GameObject player = new GameObject("Player", typeof(CharacterController), typeof(AudioSource), typeof(Player_Controller));
        Player_Controller controller = player.GetComponent<Player_Controller>();
        GameObject camera = Make("MainCamera", player.transform, typeof(Camera), typeof(PhotonView), typeof(Save_Load_System));
        // Camera.main returns the camera tagged MainCamera, so Play.Aim and Play.ClickOn project
        // through this camera.
        camera.tag = "MainCamera";
        Make("GlovePosition", camera.transform).transform.localPosition = new Vector3(0.3f, -0.3f, 0.6f);
        // The holder sits 1 unit ahead of the camera and 0.2 below it, in the camera's local
        // space.
        controller.myHolder = Make("Holder", camera.transform);
        controller.myHolder.transform.localPosition = new Vector3(0, -0.2f, 1);
        camera.GetComponent<Save_Load_System>().ObjectToUnhide = Make("ThumbnailBackdrop", camera.transform);
        camera.GetComponent<Save_Load_System>().ObjectToUnhide.SetActive(false);
        Make("Glove", player.transform, typeof(Animation));
        controller.My_TASKS = new bool[12];
        // ~0 sets every bit, so the mask takes in all layers.
        controller.mask.value = ~0;
        controller.Anim_Idle = new AnimationClip { name = "Idle" };
        controller.Anim_Idle_Holding = new AnimationClip { name = "Idle_Holding" };
        controller.Anim_Throw = new AnimationClip { name = "Throw" };
        controller._CAMERA_Material = new Material();
        controller._CAMERA_RenderTexture = new RenderTexture();
        controller._CREDITS_Camera = creditsCamera;
        // The cast works because the object was made with a RectTransform. Any other transform
        // would throw InvalidCastException here.
        controller._MyCreations_ContentPrefab = (RectTransform)Engine.ToAsset(new GameObject("Content", typeof(RectTransform))).transform;
        GameObject creation = new GameObject("Creation");
        Make("Name", creation.transform, typeof(Text));
        Make("Img", creation.transform, typeof(Image));
        Make("Spawn", creation.transform, typeof(Button));
        Make("Delete", creation.transform, typeof(Button));
        controller._MyCreations_ButtonPrefab = Engine.ToAsset(creation);
        // The key matches the name that PhotonNetwork.Instantiate asks for at the end of Build.
        Resources.Add("Player", player);

        foreach (string name in new[] { "Radio", "Hammer", "Gun" })
        {
            // Place returns its argument, which lets each item be made, placed as a 0.4 cube at
            // the origin, and kept in one line.
            GameObject item = Place(new GameObject(name, typeof(BoxCollider), typeof(Rigidbody)), Vector3.zero, new Vector3(0.4f, 0.4f, 0.4f));
            if (name == "Gun")
            {
                // On the Gun only, a child P sits 0.6 ahead along the item's local z.
                Make("P", item.transform).transform.localPosition = new Vector3(0, 0, 0.6f);
            }
            Resources.Add(name, item);
        }
        Resources.Add("Bullet", new GameObject("Bullet"));
        GameObject ship = new GameObject("Ship", typeof(Rigidbody));
        ship.GetComponent<Rigidbody>().mass = 1000;
        // No water here: the ship keeps the height it is dropped at.
        ship.GetComponent<Rigidbody>().useGravity = false;
        GameObject wheel = Make("Wheel", ship.transform, typeof(BoxCollider));
        wheel.tag = "_Wheel";
        // The wheel's local position and scale are relative to the ship, so it stands 2.5 ahead
        // and 1 up on the ship.
        Place(wheel, new Vector3(0, 1, 2.5f), new Vector3(1, 1, 0.2f));
        Resources.Add("Ship", ship);
        Resources.Add("MyFriend", new GameObject("MyFriend", typeof(Animation)));
        foreach (string name in new[] { "House", "House2", "Light", "Bench", "Trash", "Santa_Neutral", "Santa_Sleep", "Santa_Crouch", "Elve_Dance", "Elve_Sit" })
        {
            Resources.Add(name, new GameObject(name, typeof(BoxCollider)));
        }
        // For Toy, the second argument picks a part over a root and the third marks a sail. Only
        // SHIP_Sail passes true for both.
        Resources.Add("PLANE_Body", Toy("PLANE_Body", false, false));
        Resources.Add("PLANE_Wing", Toy("PLANE_Wing", true, false));
        Resources.Add("SHIP_Sail", Toy("SHIP_Sail", true, true));
        Resources.Add("_Light", Toy("_Light", true, false));
        foreach (string name in new[] { "ControllerAir", "ControllerHelicopter", "ControllerLand", "ControllerSea" })
        {
            GameObject handheld = new GameObject(name, typeof(BoxCollider));
            Make("Viewer", handheld.transform, typeof(Renderer));
            // The handheld controllers are kept under the FUNCTIONS/ prefix, each with a Viewer
            // child.
            Resources.Add("FUNCTIONS/" + name, handheld);
        }

        // Offline mode is switched on before Instantiate, so PUN creates the player locally
        // without a server connection.
        PhotonNetwork.offlineMode = true;
        PhotonNetwork.playerName = "Santa";
        return PhotonNetwork.Instantiate("Player", new Vector3(0, 1, 0), Quaternion.identity, 0);
    }

    // A toy's root or part as the network loads it: child(0) is the model, a root's tagged "Root".
    static GameObject Toy(string name, bool part, bool sail)
    {
        // child(0) is the model because Model is the first and only child made here.
        GameObject toy = new GameObject(name);
        GameObject model = Make("Model", toy.transform, typeof(Renderer), typeof(BoxCollider));
        if (part)
        {
            // A part gets an Object_Identity carrying its prefab name and sail flag. For example,
            // Toy("SHIP_Sail", true, true) gives MyOriginalName "SHIP_Sail" and ImSail true.
            toy.AddComponent<Object_Identity>().MyOriginalName = name;
            toy.GetComponent<Object_Identity>().ImSail = sail;
        }
        else
        {
            // A root gets no Object_Identity, and its sail argument is ignored.
            model.tag = "Root";
        }
        return toy;
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject made = new GameObject(name, components);
        // Setting transform.parent keeps the world pose, so the new object stays at the world
        // origin until Place or localPosition sets its local pose.
        made.transform.parent = parent;
        return made;
    }

    static GameObject Make(string name, GameObject parent, params Type[] components) => Make(name, parent.transform, components);

    static GameObject Place(GameObject target, Vector3 localPosition, Vector3 localScale)
    {
        target.transform.localPosition = localPosition;
        target.transform.localScale = localScale;
        return target;
    }

    // An object by its path from a root of the scene, e.g. "Canvas/CHAT/ChatEntry"; inactive children too.
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // GameObject.Find returns only active objects, so the first name must be an active root.
        // Each later name goes through FindChild, which also reaches inactive children. For
        // example, "Canvas/CHAT/ChatEntry" splits into Canvas, CHAT and ChatEntry. A name that
        // isn't found leaves found null, and the next step throws.
        Transform found = GameObject.Find(names[0]).transform;
        foreach (string name in names.Skip(1))
        {
            found = found.FindChild(name);
        }
        return found.gameObject;
    }

    public static string Chat => Find("Canvas/CHAT/Content").transform.GetChild(0).GetComponent<Text>().text;

    // Ctrl+M opens the cheats field; the command is typed and sent with Return.
    public static void Cheat(string command)
    {
        // Control is held across the whole press of M, so the frame that sees M also sees Control.
        // It is released before the text is typed.
        Input.SetKey(KeyCode.LeftControl, true);
        Play.Press(KeyCode.M);
        Input.SetKey(KeyCode.LeftControl, false);
        Find("Canvas/Cheats").GetComponent<InputField>().text = command;
        // The command text is set before Return is pressed, so the frame that sees Return reads
        // the typed command.
        Play.Press(KeyCode.Return);
    }

    // Clicks an item of the L panel, if the panel shows and no Raycaster covers the item (locked by level).
    public static void Utility(int item)
    {
        Transform slot = Find("Canvas/UTILITIES/Scroll View/Viewport/Content/ITEM_" + item).transform;
        // activeInHierarchy is false while UTILITIES is hidden. activeSelf checks only the
        // Raycaster's own flag.
        if (slot.gameObject.activeInHierarchy && !slot.FindChild("Raycaster").gameObject.activeSelf)
        {
            // Invoke runs the button's listeners directly, without a pointer event.
            slot.FindChild("ITEM").GetComponent<Button>().onClick.Invoke();
        }
    }

    public static void Run()
    {
        Build();
        // Two frames pass before any input, so the objects' start-up runs first.
        Play.Frames(2);
        // T is pressed before the chat entry gets its text, and Return then sends it.
        Play.Press(KeyCode.T);
        Find("Canvas/CHAT/ChatEntry").GetComponent<InputField>().text = "Merry Christmas, village!";
        Play.Press(KeyCode.Return);
        Cheat("/AddLevel");
        // L is pressed before and after the click on item 1, with two frames between.
        Play.Press(KeyCode.L);
        Utility(1);
        Play.Frames(2);
        Play.Press(KeyCode.L);
        Console.WriteLine("Chat:" + Chat);
        Console.WriteLine("Level: " + PlayerPrefs.GetInt("LEVEL"));
        // Every PhotonView in the scene is listed with its name and viewID. The CHAT object and
        // the player's MainCamera both carry one.
        Console.WriteLine("Spawned: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)).Select(v => v.name + " #" + ((PhotonView)v).viewID)));
        // Only log entries that don't start with "Log: " are counted, so plain logs drop out and
        // warnings, errors and exceptions stay.
        string[] problems = Debug.log.Where(entry => !entry.StartsWith("Log: ")).ToArray();
        Console.WriteLine("Warnings, errors and exceptions: " + problems.Length);
        foreach (string problem in problems)
        {
            Console.WriteLine(problem);
        }
    }
}
