/*
 * Drives the workshop editor through Play's key, axis and mouse input over the frame loop, and
 * checks the scene objects and saved toy files that result. Each test starts a fresh workshop with
 * WorkshopTests.Start, enters tables with EnterTable and reads the editor's fields through Ed.
 * Part is the shared first step: it picks a part from the palettes of the editor's current type
 * and leaves it held under the pointer.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;
using static Workshop;
using static Xunit.Assert;
using C = _EDITOR_Movement_Camera;

public class EditorTests
{
    /// <summary>
    /// Re-read from Workshop.Editor at every use, so it follows whichever editor the current test
    /// built.
    /// </summary>
    static _Toy_Editing_Controller Ed => Editor;

    /// <summary>
    /// Re-aims the mouse before each frame and once more after the last, so a moving camera cannot
    /// leave the pointer off the point; with frames = 3 the position is set four times.
    /// </summary>
    static void Point(Vector3 at, int frames = 1)
    {
        for (int i = 0; i <= frames; i++)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(at);
            if (i < frames) Frames(1);
        }
    }

    /// <summary>
    /// Palettes are found by name, with the editor's _Type as the prefix. With enter set, table 0
    /// is entered and the first roots entry is clicked first. The part ends up held 0.3 right of
    /// and 0.1 above the root's first child.
    /// </summary>
    static GameObject Part(string part, bool enter = false)
    {
        if (enter)
        {
            EnterTable(0);
            ClickOn(GameObject.Find(Ed._Type + "PackPalette_ROOTS").transform.GetChild(0).GetChild(0));
        }
        ClickOn(GameObject.Find(Ed._Type + "PackPalette_Parts").transform.Find(part).GetChild(0));
        Point(Ed._MySelectedRoot.transform.GetChild(0).position + new Vector3(0.3f, 0.1f, 0), 3);
        return Ed._SELECTED_Object;
    }

    /// <summary>
    /// Follows an air part from pickup through its mirrored _Sym twin: turning with R and the
    /// wheel, scaling with the wheel alone, placing with a left click and discarding with a right
    /// click.
    /// </summary>
    [Fact]
    public void Build_air_parts()
    {
        WorkshopTests.Start();
        GameObject part = Part("PLANE_Wing", true), root = Ed._MySelectedRoot, twin = GameObject.Find(part.name + "_Sym");
        Same(Ed._Edit_Construct__Pos, root.transform.parent);
        True((part.transform.position - root.transform.GetChild(0).position - new Vector3(0.3f, 0.1f, 0)).magnitude < 0.01f);
        True((twin.transform.position - Vector3.Scale(part.transform.position, new Vector3(-1, 1, 1))).magnitude < 0.01f);
        // With R down, one wheel frame at +1, then Alpha2, then one frame at -1 must give two
        // opposite 45° turns about different axes, as the expected forward below shows.
        Input.SetKey(KeyCode.R, true);
        Hold("Mouse ScrollWheel", 1, 1);
        Press(KeyCode.Alpha2);
        Hold("Mouse ScrollWheel", -1, 1);
        Input.SetKey(KeyCode.R, false);
        True((part.transform.forward - Quaternion.Euler(45, 0, 0) * Quaternion.Euler(0, -45, 0) * Vector3.forward).magnitude < 0.01f);
        NotNull(GameObject.Find("Direction(Clone)"));
        Hold("Mouse ScrollWheel", 1, 3);
        Equal(0.5f, part.transform.localScale.x, 4);
        Hold("Mouse ScrollWheel", -1, 3);
        Equal(0.15f, part.transform.localScale.x, 4);
        Click();
        True(part.transform.parent == root.transform && twin.transform.parent == root.transform);
        GameObject tail = Part("PLANE_Tail"), tailTwin = GameObject.Find(tail.name + "_Sym");
        // Destroyed Unity objects convert to false, so this one check covers the removed tail, its
        // twin and the cleared selection.
        Click(1);
        False(tail || tailTwin || Ed._SELECTED_Object);
    }

    [Theory]
    [InlineData(1, "VEHICLE_Body", "VEHICLE_Wheel")]
    [InlineData(2, "SHIP_Body", "SHIP_Sail")]
    public void Build_land_and_sea(int type, string root, string part)
    {
        WorkshopTests.Start();
        // The station's type is set before Part enters the table, so Part uses that type's
        // palettes and root.
        GameObject.Find("Table").GetComponent<_Toy_Editing_Station>()._Type = (_Toy_Editing_Controller._type)type;
        GameObject held = Part(part, true);
        Click();
        True(Ed._MySelectedRoot.name == root && held.transform.parent == Ed._MySelectedRoot.transform);
    }

    /// <summary>
    /// RotZ switches the R-and-wheel turn to the z axis, and Symmetry removes the twin. The palette
    /// and the stand are each moved by clicking them, pointing elsewhere and clicking again; the
    /// palette lands 0.02 above the point.
    /// </summary>
    [Fact]
    public void Build_gui_buttons_palette_and_stand()
    {
        WorkshopTests.Start();
        GameObject part = Part("PLANE_Tail", true), twin = GameObject.Find(part.name + "_Sym");
        Ed._EDITOR_GUI__RotZ.GetComponent<Button>().onClick.Invoke();
        Ed._EDITOR_GUI__Symmetry.GetComponent<Button>().onClick.Invoke();
        Input.SetKey(KeyCode.R, true);
        Hold("Mouse ScrollWheel", 1, 1);
        Input.SetKey(KeyCode.R, false);
        True((part.transform.up - Quaternion.Euler(0, 0, 45) * Vector3.up).magnitude < 0.01f && !twin);
        Click(1);

        Transform palette = Ed._AirPackPalette_Parts.transform, stand = Ed._Edit_Construct__Pos;
        Point(new Vector3(3.7f, 1.05f, 10.4f));
        Click();
        Point(new Vector3(2, 1, 11.2f), 2);
        Click();
        True((palette.position - new Vector3(2, 1.02f, 11.2f)).magnitude < 0.01f);
        ClickOn(stand.GetChild(0));
        Point(new Vector3(-1, 1, 11), 2);
        Click();
        True((stand.position - new Vector3(-1, 1.3f, 11)).magnitude < 0.25f && !Ed._SELECTED_Object);
    }

    [Fact]
    public void Build_continue_and_cancel()
    {
        WorkshopTests.Start();
        GameObject part = Part("PLANE_Wing", true);
        False(Ed._Continue__1.activeSelf);
        Click();
        True(Ed._Continue__1.activeSelf);
        // No keeps the editor working, as the next Part shows; Yes, after one frame, leaves the
        // toy as a root named Recycled Toy :( with a Rigidbody.
        ClickOn(Ed._Cancel__1.transform);
        Get<Button>(Ed._Cancel_1_Surement, "No").onClick.Invoke();
        NotNull(Part("PLANE_Tail"));
        Click(1);
        ClickOn(Ed._Cancel__1.transform);
        Get<Button>(Ed._Cancel_1_Surement, "Yes").onClick.Invoke();
        Frames(1);
        True(part.transform.root.name == "Recycled Toy :(" && part.transform.root.GetComponent<Rigidbody>());
        False(Ed.IN_EDITOR_ || Ed.Currently_Editing);

        // Continue takes every part to the paint table, however many
        part = Part("PLANE_Wing", true);
        Click();
        // The 70 copies are siblings of the placed wing, so Continue must keep every child under
        // the root, 72 in all.
        for (int i = 0; i < 70; i++) Object.Instantiate(part, part.transform.parent);
        ClickOn(Ed._Continue__1.transform);
        Equal(72, Ed._MySelectedRoot.transform.childCount);
    }

    [Fact]
    public void Paint_part_and_twin_then_cancel()
    {
        WorkshopTests.Start();
        // The JPG exists before the paint table opens, so that table's list holds it as the entry
        // with no TXT label, between No Texture and +.
        File.WriteAllBytes(Application.dataPath + "/Data/Textures/Stripes.jpg", new Texture2D(4, 4).EncodeToJPG());
        GameObject part = Part("PLANE_Wing", true), twin = GameObject.Find(part.name + "_Sym");
        Click();
        ClickOn(Ed._Continue__1.transform);
        EnterTable(1);
        Transform list = Ed._PAINT_TextureContent.transform.GetChild(0);
        Equal(new[] { "No Texture", null, "+", "Open Textures" }, list.Cast<Transform>().Select(b => b.Find("TXT")?.GetComponent<Text>().text));
        ClickOn(Ed._PaintPackPalette.transform.GetChild(1));
        list.GetChild(1).GetComponent<Button>().onClick.Invoke();
        // Clicking the part applies the chosen colour and the Stripes texture, and both must reach
        // the twin as well.
        ClickOn(part.transform.GetChild(0));
        foreach (Material m in new[] { part, twin }.Select(p => p.transform.GetChild(0).GetComponent<Renderer>().material))
            True((m.color.r, m.color.g, m.color.b) == (0, 1, 0) && m.mainTexture.name == "Stripes.jpg");
        Click(1);
        False(Ed._SELECTED_Object || Ed.BRUSH_.gameObject.activeSelf);
        list.GetChild(2).GetComponent<Button>().onClick.Invoke();
        True(Ed.DialogExplorer.activeSelf);
        ClickOn(Ed._Cancel__2.transform);
        Get<Button>(Ed._Cancel_2_Surement, "Yes").onClick.Invoke();
        Frames(1);
        True(GameObject.Find("Recycled Toy :(").GetComponent<Rigidbody>() && !Ed.IN_EDITOR_ && !Ed.Currently_Editing);
    }

    /// <summary>
    /// Takes a painted plane through the functions table to a saved file. The long Frames waits
    /// cover the finishing sequence: CONFECTS appears by 160 frames and the name prompt after that.
    /// The file's first five lines hold the type, name, root, controller and speed.
    /// </summary>
    [Fact]
    public void Functions_controller_and_finish()
    {
        WorkshopTests.Start();
        BuildPlane();
        PaintFirstPart();
        EnterTable(2);
        GameObject toy = Ed._MySelectedRoot, palette = Ed._FunctionsPackPalette;
        Same(Ed._Edit_Functions__Pos, toy.transform.parent);
        Transform place = palette.transform.Find("Place");
        InputField speed = Get<InputField>(palette, "FUNCTION/Speed/SpeedField");
        ClickOn(palette.transform.Find("ControllerLand"));
        True(place.GetChild(0).name == "ControllerLand" && speed.text == "12" && toy.GetComponent<_Functions_Engine>());
        // OK_3 hides its middle
        Point(place.GetChild(0).position + new Vector3(0.1f, 0.05f, 0.08f));
        Click();
        True(place.childCount == 0 && !toy.GetComponent<_Functions_Engine>());

        ClickOn(palette.transform.Find("ControllerHelicopter"));
        // An empty speed field must be read for a frame without any exception reaching the log.
        speed.text = "";
        Frames(1);
        DoesNotContain(Debug.log, l => l.StartsWith("Exception"));
        speed.text = "20";
        ClickOn(Ed._Continue__3.transform);
        Frames(160);
        True(GameObject.Find("CONFECTS(Clone)") && !Ed._LastAsk_Surement.activeSelf);
        Frames(50);
        Get<InputField>(Ed._LastAsk_Surement, "ToyName").text = "Comet";
        Get<Button>(Ed._LastAsk_Surement, "Finish").onClick.Invoke();
        Frames(120);
        string[] saved = File.ReadAllLines(Application.dataPath + "/Data/Creations/Comet.santoy");
        Equal(new[] { "PLANE", "Comet", "PLANE_Body", "HelicopterController", "20" }, saved.Take(5));
    }

    [Fact]
    public void Functions_cancel_finishes_as_NewToy()
    {
        WorkshopTests.Start();
        BuildPlane();
        PaintFirstPart();
        EnterTable(2);
        ClickOn(Ed._Cancel__3.transform);
        Get<Button>(Ed._Cancel_3_Surement, "Yes").onClick.Invoke();
        Frames(210);
        Get<Button>(Ed._LastAsk_Surement, "Finish").onClick.Invoke();
        Frames(120);
        // Finish with no name typed saves the only file in Creations as NewToy followed by one to
        // four digits.
        Matches(@"/NewToy\d{1,4}\.santoy$", Directory.GetFiles(Application.dataPath + "/Data/Creations", "*.santoy").Single());
    }

    /// <summary>
    /// In smooth mode the camera follows myfixer: middle-drag orbits it around the centre while it
    /// keeps facing the centre, and a negative wheel moves it farther off. In free mode right-drag
    /// turns the camera; 20 units of Mouse X (4 for 5 frames) must give a 50° yaw.
    /// </summary>
    [Fact]
    public void Editor_camera()
    {
        WorkshopTests.Start();
        var cam = Ed.GetComponent<C>();
        // Smooth movement starts its helper where the camera starts: 25 back from the centre
        True((cam.myfixer.transform.position - cam._CenterObject.position - Vector3.back * 25).magnitude < 0.01f);
        EnterTable(0);
        Transform helper = cam.myfixer.transform, centre = cam._CenterObject, camera = cam.transform;
        float D() => Vector3.Distance(helper.position, centre.position);
        float x = helper.position.x;
        Input.SetKey(KeyCode.Mouse2, true);
        Hold("Mouse X", 1, 4);
        Input.SetKey(KeyCode.Mouse2, false);
        True(helper.position.x < x - 1.5f && (helper.forward - (centre.position - helper.position).normalized).magnitude < 0.01f);
        True(D() < 5);
        Hold("Mouse ScrollWheel", -1, 10);
        Frames(200);
        InRange(D(), 15f, 20f);
        True((camera.position - helper.position).magnitude < 0.1f);

        cam._CameraType = C.EditorMode.Free_Camera;
        Input.SetKey(KeyCode.Mouse1, true);
        Hold("Mouse X", 4, 5);
        Input.SetKey(KeyCode.Mouse1, false);
        Frames(150);
        True((camera.forward - Quaternion.AngleAxis(50, Vector3.up) * Vector3.forward).magnitude < 0.01f);
        cam._EditorType = C.EditorMode_View.View_Top;
        Frames(150);
        True((camera.forward - Vector3.down).magnitude < 0.01f);

        // Direct mode is set up in Awake (a CharacterController on the camera): run it again.
        cam._SmoothMovement = false;
        Engine.SendMessage(cam, "Awake");
        // Without smooth movement, middle-drag moves the camera itself, more than 0.9 in x over
        // two frames, and leaves the helper where it was.
        Vector3 helperAt = helper.position;
        x = camera.position.x;
        Input.SetKey(KeyCode.Mouse2, true);
        Hold("Mouse X", 1, 2);
        True(camera.position.x < x - 0.9f && (helper.position - helperAt).magnitude < 0.01f);
    }
}
