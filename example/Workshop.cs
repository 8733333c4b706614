// The host's part: the workshop scene built in code, as the Unity scene would hold it (no art: plain
// objects with the names, tags, children, components and fields the scripts look up), the prefabs the
// scripts load, and a short session a player plays through the frame loop.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the workshop scene and drives a session at its three tables. Build sets Editor and
/// Player, which EnterTable, BuildPlane, PaintFirstPart, FinishToy and Run all read, so Build must
/// come first. Run takes the calls in order: build, paint, then finish.
/// </summary>
public static class Workshop
{
    /// <summary>
    /// The lambdas in Surement read this field when they are clicked, not when they are made, so
    /// they use the editor from the latest Build.
    /// </summary>
    public static _Toy_Editing_Controller Editor;
    public static GameObject Player;

    static GameObject New(string name, Transform parent, Vector3 position, Vector3 size, params Type[] types)
    {
        var g = new GameObject(name, types);
        g.transform.SetParent(parent);
        g.transform.position = position;
        // SetParent keeps the world pose, so position is set in world space whatever the parent.
        // The local scale is then divided by the parent's lossy scale, so the world size comes out
        // as size. For example, a model of size (0.3, 0.1, 0.3) under a palette item gets that
        // same local scale, because the item's own scale already cancels the board's (2, 0.05,
        // 1.2). A parent scale component of zero gives Infinity.
        Vector3 p = parent == null ? Vector3.one : parent.lossyScale;
        g.transform.localScale = new Vector3(size.x / p.x, size.y / p.y, size.z / p.z);
        return g;
    }

    // A visible, clickable box: collider and renderer.
    static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, string tag = "Untagged")
    {
        GameObject g = New(name, parent, position, size, typeof(BoxCollider), typeof(Renderer));
        g.tag = tag;
        return g;
    }

    static GameObject Ui(string name, Transform parent, params Type[] types)
    {
        // The RectTransform is listed first, so the UI object gets it in place of a plain
        // Transform before the other components are added.
        var g = new GameObject(name, new[] { typeof(RectTransform) }.Concat(types).ToArray());
        g.transform.SetParent(parent);
        return g;
    }

    static Button UiButton(string name, Transform parent, Action click)
    {
        var b = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        b.onClick.AddListener(click);
        return b;
    }

    public static T Get<T>(GameObject g, string path) where T : Component
    {
        Transform t = g.transform;
        // Transform.Find also reaches inactive children, so this finds the hidden FUNCTION panel's
        // SpeedField. A missing step leaves t null, and the next Find throws.
        foreach (string part in path.Split('/')) t = t.Find(part);
        return t.GetComponent<T>();
    }

    // A toy's root: the prefab holds the model as its first child.
    static GameObject Root(string name, Vector3 modelSize)
    {
        var root = new GameObject(name);
        // The model is the root's first child and is tagged Root. The build session clicks palette
        // models by GetChild(0).
        Box("Model", root.transform, Vector3.zero, modelSize, "Root");
        return Engine.ToAsset(root);
    }

    static GameObject Part(string name, Vector3 modelSize, bool sail = false)
    {
        var part = new GameObject(name, typeof(Object_Identity));
        part.GetComponent<Object_Identity>().MyOriginalName = name;
        part.GetComponent<Object_Identity>().ImSail = sail;
        // A part's model is tagged Obj, and its Object_Identity names the prefab and marks a sail.
        Box("Model", part.transform, Vector3.zero, modelSize, "Obj");
        return Engine.ToAsset(part);
    }

    // A palette on a table: a thin board (when it can be moved) holding items named after their prefabs.
    static GameObject Palette(string name, Vector3 at, string tag, string[] items, bool board)
    {
        // A palette with a board gets a collider and renderer, 2 by 0.05 by 1.2. A roots palette
        // gets only an empty object at the same place.
        GameObject palette = board ? Box(name, null, at, new Vector3(2, 0.05f, 1.2f)) : New(name, null, at, Vector3.one);
        for (int i = 0; i < items.Length; i++)
        {
            // Items are spaced 0.45 apart, starting 0.7 left of centre: i = 0, 1 and 2 give x
            // offsets of -0.7, -0.25 and 0.2. The y offset of 0.075 is half the board's 0.05 plus
            // half the model's 0.1, so each model rests on the board's top face.
            Vector3 place = at + new Vector3(-0.7f + 0.45f * i, 0.075f, 0);
            GameObject item = New(items[i], palette.transform, place, Vector3.one);
            if (tag == "Obj")
            {
                // A part item is an instance of its prefab: the editor reads ImSail on it, and places a sail's own clone
                Object_Identity identity = item.AddComponent<Object_Identity>();
                identity.MyOriginalName = items[i];
                // Only SHIP_Sail is flagged as a sail, matching the SHIP/SHIP_Sail prefab
                // registered in Build.
                identity.ImSail = items[i] == "SHIP_Sail";
            }
            // The model takes the palette's tag: Root for roots, Obj for parts, and Untagged for
            // the paint and functions palettes. Those last two get no items here, because their
            // lists are empty.
            Box("Model", item.transform, place, new Vector3(0.3f, 0.1f, 0.3f), tag);
        }
        return palette;
    }

    // A stand on a table: its first child is the "POS" handle that moves it.
    static Transform Stand(string name, Vector3 at)
    {
        GameObject stand = New(name, null, at, Vector3.one, typeof(Animation));
        // On a stand at y = 1.3 the handle's centre is at 1.05, so its 0.05 thickness rests on a
        // table top at y = 1.0. The handle sits 0.6 toward the player's side.
        GameObject handle = Box("POS", stand.transform, at + new Vector3(0, -0.25f, -0.6f), new Vector3(0.3f, 0.05f, 0.3f));
        New("Ring", handle.transform, handle.transform.position, new Vector3(0.3f, 0.01f, 0.3f), typeof(Renderer));
        return stand.transform;
    }

    // A confirm panel: Yes cancels the editor's step, No keeps editing.
    static GameObject Surement(string name, Transform canvas, int step)
    {
        GameObject panel = Ui(name, canvas);
        // Yes passes this panel's step, from 1 to 3, to _CANCEL_EDITOR.
        UiButton("Yes", panel.transform, () => Editor._CANCEL_EDITOR(step));
        UiButton("No", panel.transform, () =>
        {
            // No passes 0 to _CANCEL_EDITOR, then hides this panel.
            Editor._CANCEL_EDITOR(0);
            panel.SetActive(false);
        });
        return panel;
    }

    public static void Build(string dataPath)
    {
        Engine.Reset();
        Application.dataPath = dataPath;
        new GameObject("EventSystem", typeof(EventSystem));
        // The top of the ground lies at y = 0.
        Box("Ground", null, new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));

        // Prefabs the scripts load
        Resources.Add("PLANE/PLANE_Body", Root("PLANE_Body", new Vector3(5, 1, 2)));
        // The prefab keys carry a pack folder (PLANE/, VEHICLE/ or SHIP/) in front of the prefab
        // name. Of the parts, only SHIP_Sail is made with the sail flag.
        Resources.Add("PLANE/PLANE_Wing", Part("PLANE_Wing", new Vector3(2, 0.3f, 1)));
        Resources.Add("PLANE/PLANE_Tail", Part("PLANE_Tail", new Vector3(1, 1, 0.3f)));
        Resources.Add("PLANE/_Light", Part("_Light", new Vector3(0.3f, 0.3f, 0.3f)));
        Resources.Add("VEHICLE/VEHICLE_Body", Root("VEHICLE_Body", new Vector3(5, 1.5f, 2.5f)));
        Resources.Add("VEHICLE/VEHICLE_Wheel", Part("VEHICLE_Wheel", new Vector3(1, 1, 0.4f)));
        Resources.Add("SHIP/SHIP_Body", Root("SHIP_Body", new Vector3(6, 1.5f, 2)));
        Resources.Add("SHIP/SHIP_Mast", Part("SHIP_Mast", new Vector3(0.3f, 3, 0.3f)));
        Resources.Add("SHIP/SHIP_Sail", Part("SHIP_Sail", new Vector3(2, 2, 0.1f), true));
        foreach (string controller in new[] { "ControllerAir", "ControllerSea", "ControllerLand", "ControllerHelicopter" })
        {
            GameObject c = Box(controller, null, Vector3.zero, new Vector3(0.3f, 0.1f, 0.2f));
            New("Viewer", c.transform, Vector3.zero, new Vector3(0.2f, 0.01f, 0.1f), typeof(Renderer));
            Resources.Add("FUNCTIONS/" + controller, c);
        }

        // The player, its glove, and the camera it takes as its own at start
        Player = New("Player", null, new Vector3(0, 1, 0), Vector3.one, typeof(CharacterController), typeof(AudioSource), typeof(Player_Controller));
        New("Glove", Player.transform, new Vector3(0.3f, 1.5f, 0.8f), Vector3.one, typeof(Animation));
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        // The camera stays inactive while its components are added and wired. It is activated only
        // as Build's last step, so Unity's Awake and OnEnable on these scripts run with every
        // field already set.
        camera.SetActive(false);
        camera.transform.position = new Vector3(0, 2, 1);
        camera.AddComponent<Camera>();
        Editor = camera.AddComponent<_Toy_Editing_Controller>();
        var editorCamera = camera.AddComponent<_EDITOR_Movement_Camera>();
        var saveLoad = camera.AddComponent<Save_Load_System>();
        camera.AddComponent<AutoFadeAlternative>();
        // The editor camera starts disabled, and the player controls the view until a table is
        // entered.
        editorCamera.enabled = false;
        editorCamera.MainPlayer = Player;
        GameObject glovePosition = New("GlovePosition", camera.transform, new Vector3(0.3f, 1.5f, 1.8f), Vector3.one);
        // Both are given world positions. With the camera at (0, 2, 1), the holder ends up 1.5
        // ahead of the camera at eye height.
        GameObject holder = New("Holder", camera.transform, new Vector3(0, 2, 2.5f), Vector3.one);
        // Loose bodies at eye height by the player's start (left and right of it): a gift to pick up, an anvil too heavy
        Box("Gift", null, new Vector3(-3, 2, 0), new Vector3(0.5f, 0.5f, 0.5f)).AddComponent<Rigidbody>().useGravity = false;
        var anvil = Box("Anvil", null, new Vector3(3, 2, 0), new Vector3(0.6f, 0.6f, 0.6f)).AddComponent<Rigidbody>();
        // The anvil is 30 units of mass, against the gift's default Rigidbody mass.
        anvil.mass = 30;
        anvil.useGravity = false;

        // The tables, each with its station, stand and palettes
        string[] tables = { "Table", "Table2", "Table3" };
        var modes = new[] { _Toy_Editing_Controller._Editortype.Editing_, _Toy_Editing_Controller._Editortype.Painting_, _Toy_Editing_Controller._Editortype.Functions_ };
        for (int i = 0; i < 3; i++)
        {
            // Tables stand 12 apart along x, at 0, 12 and 24. Each is centred at y = 0.5 with
            // height 1, so its top is at y = 1.0, and its near edge is at z = 8.5.
            GameObject table = Box(tables[i], null, new Vector3(12 * i, 0.5f, 10), new Vector3(6, 1, 3));
            var station = table.AddComponent<_Toy_Editing_Station>();
            station.Editor = Editor;
            // Table i gets mode i: 0 is Editing_, 1 is Painting_ and 2 is Functions_. This matches
            // EnterTable's numbering of the tables.
            station._EditorType = modes[i];
            // The OK and CANCEL boxes sit 1.5 to either side of each table's centre, just past its
            // near edge.
            Box("OK_" + (i + 1), null, new Vector3(12 * i + 1.5f, 1.3f, 8.8f), new Vector3(0.4f, 0.4f, 0.4f)).AddComponent<Animation>();
            Box("CANCEL_" + (i + 1), null, new Vector3(12 * i - 1.5f, 1.3f, 8.8f), new Vector3(0.4f, 0.4f, 0.4f)).AddComponent<Animation>();
        }
        // The chained assignment makes the construct stand also the point the editor camera
        // centres on.
        editorCamera._CenterObject = Editor._Edit_Construct__Pos = Stand("_Edit_Construct__Pos", new Vector3(0, 1.3f, 10));
        Editor._Edit_Paint__Pos = Stand("_Edit_Paint__Pos", new Vector3(12, 1.3f, 10));
        Editor._Edit_Functions__Pos = Stand("_Edit_Functions__Pos", new Vector3(24, 1.3f, 10));
        // All three roots palettes share one spot, and all three parts palettes share another, on
        // the build table. At y = 1.025 a board's centre is half its thickness above the table
        // top.
        Editor._AirPackPalette_ROOTS = Palette("_AirPackPalette_ROOTS", new Vector3(-2, 1.025f, 10), "Root", new[] { "PLANE_Body" }, false);
        Editor._AirPackPalette_Parts = Palette("_AirPackPalette_Parts", new Vector3(3, 1.025f, 10), "Obj", new[] { "PLANE_Wing", "PLANE_Tail", "_Light" }, true);
        Editor._LandPackPalette_ROOTS = Palette("_LandPackPalette_ROOTS", new Vector3(-2, 1.025f, 10), "Root", new[] { "VEHICLE_Body" }, false);
        Editor._LandPackPalette_Parts = Palette("_LandPackPalette_Parts", new Vector3(3, 1.025f, 10), "Obj", new[] { "VEHICLE_Wheel" }, true);
        Editor._SeaPackPalette_ROOTS = Palette("_SeaPackPalette_ROOTS", new Vector3(-2, 1.025f, 10), "Root", new[] { "SHIP_Body" }, false);
        Editor._SeaPackPalette_Parts = Palette("_SeaPackPalette_Parts", new Vector3(3, 1.025f, 10), "Obj", new[] { "SHIP_Mast", "SHIP_Sail" }, true);
        Editor._PaintPackPalette = Palette("_PaintPackPalette", new Vector3(15, 1.025f, 10), "Untagged", new string[0], true);
        Color[] colours = { Color.red, Color.green, new Color(0, 0, 1) };
        for (int i = 0; i < colours.Length; i++)
        {
            // The buckets are made in order red, green, blue, so child(0) of the paint palette is
            // red. PaintFirstPart picks that one.
            Box("CBucket", Editor._PaintPackPalette.transform, new Vector3(14.5f + 0.45f * i, 1.15f, 10), new Vector3(0.3f, 0.2f, 0.3f)).GetComponent<Renderer>().material.color = colours[i];
        }
        Editor._FunctionsPackPalette = Palette("_FunctionsPackPalette", new Vector3(27, 1.025f, 10), "Untagged", new string[0], true);
        string[] controllers = { "ControllerAir", "ControllerSea", "ControllerLand", "ControllerHelicopter" };
        for (int i = 0; i < controllers.Length; i++)
        {
            // The four controllers are spaced 0.45 apart from x = 26.3. Each is named after its
            // prefab, which FinishToy finds by name, and each has a hidden TXT child.
            GameObject item = Box(controllers[i], Editor._FunctionsPackPalette.transform, new Vector3(26.3f + 0.45f * i, 1.1f, 10.3f), new Vector3(0.3f, 0.1f, 0.2f));
            New("TXT", item.transform, item.transform.position, Vector3.one).SetActive(false);
        }
        New("Place", Editor._FunctionsPackPalette.transform, new Vector3(27, 1.1f, 9.7f), Vector3.one);
        GameObject function = Ui("FUNCTION", Editor._FunctionsPackPalette.transform);
        GameObject speed = Ui("Speed", function.transform);
        Ui("Label", speed.transform, typeof(Text)).GetComponent<Text>().text = "Speed";
        // The speed field starts at "12". FinishToy overwrites it through Get before Continue is
        // clicked.
        Ui("SpeedField", speed.transform, typeof(InputField)).GetComponent<InputField>().text = "12";
        Ui("RemoveInfo", function.transform, typeof(Text)).GetComponent<Text>().text = "Click to remove";
        // The FUNCTION panel starts hidden. Get still reaches its SpeedField, because
        // Transform.Find searches inactive children.
        function.SetActive(false);
        // GameObject.Find only returns active objects, and the OK and CANCEL boxes are active root
        // objects made above.
        Editor._Continue__1 = GameObject.Find("OK_1");
        Editor._Cancel__1 = GameObject.Find("CANCEL_1");
        Editor._Continue__2 = GameObject.Find("OK_2");
        Editor._Cancel__2 = GameObject.Find("CANCEL_2");
        Editor._Continue__3 = GameObject.Find("OK_3");
        Editor._Cancel__3 = GameObject.Find("CANCEL_3");
        // The symmetry plane is 0.01 thick and sits at the construct stand's position.
        Editor.Symmetry_Object = New("Symmetry", null, new Vector3(0, 1.3f, 10), new Vector3(0.01f, 1, 1)).transform;
        Editor.Direction_Setter = Engine.ToAsset(New("Direction", null, Vector3.zero, Vector3.one, typeof(Renderer)));
        Editor.Confetes = Engine.ToAsset(New("CONFECTS", null, Vector3.zero, Vector3.one, typeof(ParticleSystem)));
        Editor.BRUSH_ = New("Brush", null, Vector3.zero, Vector3.one, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        Editor.MyPlayer = Player;

        // The screen's UI
        GameObject canvas = Ui("UI", null);
        var info = Ui("InfoObject", canvas.transform, typeof(Text)).GetComponent<Text>();
        GameObject menu = Ui("P_MENU", canvas.transform);
        GameObject menuPanel = Ui("Panel", menu.transform);
        var player = Player.GetComponent<Player_Controller>();
        UiButton("Resume", menuPanel.transform, player._MENU_Resume);
        UiButton("Disconnect", menuPanel.transform, player._MENU_BackToMenu);
        UiButton("QuitToDeskop", menuPanel.transform, player._MENU_Quit);
        GameObject creations = Ui("_CREATIONS", canvas.transform);
        Ui("Viewport", Ui("Contentas", creations.transform, typeof(ScrollRect)).transform);
        UiButton("Close", creations.transform, player.DISABLE_CREATIONS);
        creations.SetActive(false);
        GameObject creationButton = Ui("Creation", null, typeof(Image), typeof(Button));
        Ui("Name", creationButton.transform, typeof(Text));
        Ui("Img", creationButton.transform, typeof(Image));
        Ui("Spawn", creationButton.transform, typeof(Image), typeof(Button));
        Ui("Delete", creationButton.transform, typeof(Image), typeof(Button));
        player.UI_ObjectInfo = info;
        player.UI_MENU = menu;
        player._MyCreations = creations;
        // The cast holds because Ui always adds a RectTransform.
        player._MyCreations_ContentPrefab = (RectTransform)Engine.ToAsset(Ui("Content", null)).transform;
        player._MyCreations_ButtonPrefab = Engine.ToAsset(creationButton);
        player._ErrorMessage = Ui("ErrorMessage", canvas.transform, typeof(Text)).GetComponent<Text>();
        player.myHolder = holder;
        player.myGlovePosition = glovePosition;
        player.Anim_Idle = new AnimationClip { name = "Idle" };
        player.Anim_Idle_Holding = new AnimationClip { name = "Idle_Holding" };
        player.Anim_Throw = new AnimationClip { name = "Throw" };
        player._CAMERA_Material = new Material();
        player._CAMERA_RenderTexture = new RenderTexture();
        // ~0 sets every bit, so the mask covers all layers.
        player.mask.value = ~0;

        Editor._EDITOR_GUI = Ui("EDITOR_GUI", canvas.transform);
        // The four editor buttons pass 0 to 3 to _SET_Editor_Buttons: RotX, RotY, RotZ and
        // Symmetry.
        Editor._EDITOR_GUI__RotX = UiButton("RotX", Editor._EDITOR_GUI.transform, () => Editor._SET_Editor_Buttons(0)).GetComponent<Image>();
        Editor._EDITOR_GUI__RotY = UiButton("RotY", Editor._EDITOR_GUI.transform, () => Editor._SET_Editor_Buttons(1)).GetComponent<Image>();
        Editor._EDITOR_GUI__RotZ = UiButton("RotZ", Editor._EDITOR_GUI.transform, () => Editor._SET_Editor_Buttons(2)).GetComponent<Image>();
        Editor._EDITOR_GUI__Symmetry = UiButton("Symmetry", Editor._EDITOR_GUI.transform, () => Editor._SET_Editor_Buttons(3)).GetComponent<Image>();
        Editor._EDITOR_GUI__SelectedObjINFO = Ui("SelectedObjINFO", Editor._EDITOR_GUI.transform, typeof(Text)).GetComponent<Text>();
        Editor._PAINT_ImgViewer = Ui("PaintViewer", canvas.transform, typeof(Image)).GetComponent<Image>();
        Editor._PAINT_TextureContent = Ui("TextureContent", Ui("Textures", canvas.transform, typeof(ScrollRect)).transform);
        Editor._PAINT_ButtonInstance = Engine.ToAsset(Ui("TextureButton", null, typeof(Image), typeof(Button)));
        Editor._PAINT_ContentInstance = Engine.ToAsset(Ui("TextureList", null));
        Editor._Cancel_1_Surement = Surement("Cancel_1_Surement", canvas.transform, 1);
        Editor._Cancel_2_Surement = Surement("Cancel_2_Surement", canvas.transform, 2);
        Editor._Cancel_3_Surement = Surement("Cancel_3_Surement", canvas.transform, 3);
        Editor._LastAsk_Surement = Ui("LastAsk", canvas.transform);
        Ui("ToyName", Editor._LastAsk_Surement.transform, typeof(InputField));
        // FinishToy fills ToyName and then invokes this Finish button's onClick.
        UiButton("Finish", Editor._LastAsk_Surement.transform, Editor._F_TOYNOW);
        Editor.ToySaved_INFO = Ui("ToySaved_INFO", canvas.transform, typeof(Text), typeof(Animation));
        saveLoad.ObjectsToHide = new[] { GameObject.Find("Table3") };
        // The backdrop stands behind the functions table, at z = 12 past its far edge at 11.5, and
        // starts hidden.
        saveLoad.ObjectToUnhide = Box("PhotoBackdrop", null, new Vector3(24, 1.3f, 12), new Vector3(4, 3, 0.1f));
        saveLoad.ObjectToUnhide.SetActive(false);

        // The file dialog that brings in textures
        GameObject dialogObject = Ui("DialogExplorer", canvas.transform);
        // The dialog object is deactivated before its component is added and wired. Its Awake and
        // OnEnable then run only when it is activated again, with its fields set.
        dialogObject.SetActive(false);
        var dialog = dialogObject.AddComponent<_FileDialogExplorer_>();
        GameObject root = Ui("MainPanel", dialogObject.transform);
        Ui("Viewport", Ui("Scroll View", root.transform, typeof(ScrollRect)).transform);
        Ui("IMGInfo", root.transform, typeof(Text));
        var drivers = Ui("Drivers", root.transform, typeof(Dropdown)).GetComponent<Dropdown>();
        drivers.captionText = Ui("Label", drivers.transform, typeof(Text)).GetComponent<Text>();
        Ui("State", Ui("Panel_LoadingPanel", root.transform).transform, typeof(Text));
        GameObject back = UiButton("Button_Back", root.transform, dialog._A_DIALOG_Back).gameObject;
        Ui("State", Ui("BackInfo", back.transform).transform, typeof(Text));
        GameObject viewer = Ui("Panel_ImageViewer", root.transform, typeof(Image));
        Ui("Name", viewer.transform, typeof(Text));
        Ui("Image", viewer.transform, typeof(Image));
        Ui("ErrorInfo", viewer.transform, typeof(Text));
        Ui("InputField_ExplorePath", root.transform, typeof(InputField));
        Ui("FileInfo", root.transform, typeof(Text));
        Ui("MoveDialogInfo", root.transform, typeof(Text));
        GameObject fileButton = Ui("FileButton", null, typeof(Image), typeof(Button));
        Ui("Path", fileButton.transform, typeof(Text));
        Ui("Name", fileButton.transform, typeof(Text));
        dialog._FileDialogExplorer_ROOT_GM = root;
        dialog.PREFAB_Pages = Engine.ToAsset(Ui("Page", null));
        dialog.PREFAB_Buttons = Engine.ToAsset(fileButton).GetComponent<Button>();
        // The dialog starts browsing in the same data path that Build was given.
        dialog.Starter_Path = dataPath;
        dialog.ImagesONLY = true;
        Editor.DialogExplorer = dialogObject;
        dialogObject.SetActive(true);

        camera.SetActive(true);
    }

    // Walks the player to a table (0 build, 1 paint, 2 functions), presses E and lets the editor camera settle.
    public static void EnterTable(int table)
    {
        // The target is 1.3 short of the table's near edge, at z = 7.2, and lined up with the
        // table's x of 12 times its number.
        Play.WalkTo(Player.transform, new Vector3(12 * table, 1, 7.2f));
        Play.Press(KeyCode.E);
        // After E is pressed, 150 frames pass with no input while the editor camera moves in.
        Play.Frames(150);
    }

    // At the build table: a plane root and three parts, symmetry off, then Continue.
    public static void BuildPlane()
    {
        EnterTable(0);
        // GetChild(0) is the palette item's Model box, the part that has a collider to click.
        Play.ClickOn(Editor._AirPackPalette_ROOTS.transform.Find("PLANE_Body").GetChild(0));
        // X is pressed after the root is chosen and before any part is placed.
        Play.Press(KeyCode.X);
        // The model of the root just selected is read after the root click, so parts are aimed
        // relative to it.
        Transform model = Editor._MySelectedRoot.transform.GetChild(0);
        foreach (var (part, x) in new[] { ("PLANE_Wing", -0.3f), ("PLANE_Tail", 0.3f), ("PLANE_Wing", 0.1f) })
        {
            Play.ClickOn(Editor._AirPackPalette_Parts.transform.Find(part).GetChild(0));
            // Each part is aimed at 0.1 above the model's centre, at x offsets of -0.3, 0.3 and
            // 0.1. One frame passes with the mouse there before the click.
            Input.mousePosition = Camera.main.WorldToScreenPoint(model.position + new Vector3(x, 0.1f, 0));
            Play.Frames(1);
            Play.Click();
        }
        Play.ClickOn(Editor._Continue__1.transform);
    }

    // At the paint table: the first bucket's colour on the first part, then Continue.
    public static void PaintFirstPart()
    {
        EnterTable(1);
        Play.ClickOn(Editor._PaintPackPalette.transform.GetChild(0));
        // After the first bucket is clicked, this aims at the first child of the root's model.
        Play.ClickOn(Editor._MySelectedRoot.transform.GetChild(0).GetChild(0));
        // The right mouse button is clicked at that same spot.
        Play.Click(1);
        Play.ClickOn(Editor._Continue__2.transform);
    }

    // At the functions table: a controller at a speed, Continue, and the toy finished under a name.
    public static void FinishToy(string controller, string speed, string name)
    {
        EnterTable(2);
        Play.ClickOn(Editor._FunctionsPackPalette.transform.Find(controller));
        Get<InputField>(Editor._FunctionsPackPalette, "FUNCTION/Speed/SpeedField").text = speed;
        Play.ClickOn(Editor._Continue__3.transform);
        // After Continue, 210 frames pass before the name is entered. Another 120 frames follow
        // Finish.
        Play.Frames(210);
        Get<InputField>(Editor._LastAsk_Surement, "ToyName").text = name;
        Get<Button>(Editor._LastAsk_Surement, "Finish").onClick.Invoke();
        Play.Frames(120);
    }

    // One short session: build a plane, paint it, give it a controller, name it and save it.
    public static void Run()
    {
        // The temporary folder holds everything the session writes. The saved toy is expected
        // under its Data/Creations subfolder.
        string dataPath = Directory.CreateTempSubdirectory("SilentSanta3_").FullName;
        Build(dataPath);
        Play.Frames(2);
        BuildPlane();
        PaintFirstPart();
        FinishToy("ControllerAir", "20", "Rudolph");

        // The toy's name becomes the file name. For example, "Rudolph" gives
        // dataPath/Data/Creations/Rudolph.santoy.
        string file = Path.Combine(dataPath, "Data", "Creations", "Rudolph.santoy");
        Console.WriteLine(File.Exists(file) ? "Saved " + file + ":" + Environment.NewLine + File.ReadAllText(file) : "No toy was saved.");
        // The creations panel (G): the toy's Spawn button puts it back in front of the camera
        Play.Press(KeyCode.G);
        Transform content = Player.GetComponent<Player_Controller>()._MyCreations.transform.Find("Contentas").GetComponent<ScrollRect>().content;
        // The first creation button whose Name text is "Rudolph" gets its Spawn button invoked.
        // The null-conditional operator skips the click when there is no such button.
        content.Cast<Transform>().FirstOrDefault(b => b.Find("Name").GetComponent<Text>().text == "Rudolph")?.Find("Spawn").GetComponent<Button>().onClick.Invoke();
        Play.Frames(1);
        // The cast of FirstOrDefault yields null when no _Functions_Engine exists, and Unity's
        // bool conversion of the object then prints the "No toy" line.
        var toy = (_Functions_Engine)UnityEngine.Object.FindObjectsOfType(typeof(_Functions_Engine)).FirstOrDefault();
        Console.WriteLine(toy ? "Spawned " + toy.name + ": " + toy.transform.childCount + " parts, " + toy.FunctionType + " at speed " + toy.Speed : "No toy was spawned.");
        // Only log lines that don't start with "Log: " are printed.
        foreach (string line in Debug.log.Where(l => !l.StartsWith("Log: ")))
        {
            Console.WriteLine(line);
        }
    }
}
