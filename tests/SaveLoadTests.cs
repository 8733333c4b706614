/*
 * Checks the .santoy round trip: finishing a toy in the workshop writes a file with one value per
 * line and a thumbnail, and the creations panel lists, deletes and spawns saved files back into
 * the scene. Entries and Entry read the rows of the panel's scroll list by their Name text. Look
 * reduces a part to a string plus local pose, so a built toy and a loaded one can be compared part
 * by part after sorting by x.
 */
using System.IO;
using System.Linq;
using LostPolygon.DynamicWaterSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveLoadTests
{
    static _Toy_Editing_Controller Editor => Workshop.Editor;
    static Player_Controller Player => Workshop.Player.GetComponent<Player_Controller>();

    static Transform[] Entries() => Player._MyCreations.transform.Find("Contentas").GetComponent<ScrollRect>().content.Cast<Transform>().ToArray();
    static Transform Entry(string toy, string child) => Entries().First(b => b.Find("Name").GetComponent<Text>().text == toy).Find(child);
    static void Near(Vector3 e, Vector3 a) => Assert.True((e - a).magnitude < 1e-3f, e + " != " + a);
    // A part under its toy: prefab name, colour, texture; local pose.
    static (string text, Vector3 position, Vector3 rotation, Vector3 scale) Look(Transform p) => (p.GetComponent<Object_Identity>().MyOriginalName
        + p.GetChild(0).GetComponent<Renderer>().material.color + p.GetChild(0).GetComponent<Renderer>().material.mainTexture?.name, p.localPosition, p.localRotation * Vector3.one, p.localScale);

    [Fact]
    public void Finishing_a_toy_saves_its_file_and_thumbnail_and_saving_again_under_its_name_replaces_them()
    {
        WorkshopTests.Start();
        string file = Application.dataPath + "/Data/Creations/Rudolph.santoy", thumbnail = file.Replace(".santoy", "_Thumbnail.jpg");
        var saveLoad = Editor.GetComponent<Save_Load_System>();
        // The first object the save system hides, held here as table3, swaps with ObjectToUnhide
        // for the thumbnail shot and swaps back a frame later, when the built toy is also gone.
        GameObject table3 = saveLoad.ObjectsToHide[0];
        Workshop.BuildPlane();
        Workshop.PaintFirstPart();
        GameObject toy = Editor._MySelectedRoot;
        int count = toy.transform.childCount;

        Workshop.EnterTable(2);
        Play.ClickOn(Editor._FunctionsPackPalette.transform.Find("ControllerAir"));
        Workshop.Get<InputField>(Editor._FunctionsPackPalette, "FUNCTION/Speed/SpeedField").text = "20";
        Play.ClickOn(Editor._Continue__3.transform);
        Play.Frames(210);
        Workshop.Get<InputField>(Editor._LastAsk_Surement, "ToyName").text = "Rudolph";
        Workshop.Get<Button>(Editor._LastAsk_Surement, "Finish").onClick.Invoke(); // the picture is taken at the frame's end
        Assert.True(!table3.activeSelf && saveLoad.ObjectToUnhide.activeSelf);
        Play.Frames(1);
        Assert.True(table3.activeSelf && !saveLoad.ObjectToUnhide.activeSelf && !toy);
        Assert.Equal(1024, StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(thumbnail)).Width);
        string[] lines = File.ReadAllLines(file);
        // The ControllerAir palette entry is saved as AirplaneController, with the typed speed of
        // 20 on the next line.
        Assert.Equal(new[] { "PLANE", "Rudolph", "PLANE_Body", "AirplaneController", "20", "NoTexture", "1", "1", "1" }, lines.Take(9));
        // Twelve header lines come first, then fifteen per part: name, three of position, four of
        // rotation, three of scale, texture and three of colour.
        Assert.Equal(12 + 15 * count, lines.Length);
        // A part's block starts at 12 + 15i and its texture is 11 lines in, so 23 + 15i takes the
        // texture and the three colour values; sorting removes the dependence on part order,
        // leaving one red part among two white ones.
        var colours = Enumerable.Range(0, count).Select(i => string.Join(" ", lines.Skip(23 + 15 * i).Take(4))).Order();
        Assert.Equal(new[] { "NoTexture 1 0 0", "NoTexture 1 1 1", "NoTexture 1 1 1" }, colours);
        // The saved notice starts between 95 and 105 frames after the finish.
        Play.Frames(95);
        Assert.False(Editor.ToySaved_INFO.GetComponent<Animation>().isPlaying);
        Play.Frames(10);
        Assert.True(Editor.ToySaved_INFO.GetComponent<Animation>().isPlaying);

        // The stale line and the broken thumbnail show that a second finish under the same name
        // rewrites both files instead of appending to or keeping them.
        File.AppendAllText(file, "stale line\n");
        File.WriteAllText(thumbnail, "not an image");
        Workshop.BuildPlane();
        Workshop.PaintFirstPart();
        Workshop.FinishToy("ControllerHelicopter", "7", "Rudolph");
        Assert.Equal(new[] { "HelicopterController", "7" }, File.ReadAllLines(file).Skip(3).Take(2));
        Assert.DoesNotContain("stale", File.ReadAllText(file));
        Assert.Equal(1024, StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(thumbnail)).Width);
    }

    [Fact]
    public void A_built_painted_toy_spawned_from_the_creations_panel_comes_back_as_it_was_built()
    {
        WorkshopTests.Start();
        // A 4 by 2 JPG in the texture folder gives the paint palette an entry to apply.
        File.WriteAllBytes(Application.dataPath + "/Data/Textures/wood.jpg", new Texture2D(4, 2).EncodeToJPG());
        Workshop.BuildPlane();
        Workshop.EnterTable(1);
        Play.ClickOn(Editor._PaintPackPalette.transform.GetChild(1));
        Editor._PAINT_TextureContent.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.Invoke();
        Transform built = Editor._MySelectedRoot.transform;
        Play.ClickOn(built.GetChild(0).GetChild(0));
        Play.Click(1);
        Play.ClickOn(Editor._Continue__2.transform);
        Vector3 rootScale = built.localScale;
        // Parts are sorted by local x so that the comparison does not depend on the order in which
        // children are created.
        var parts = built.Cast<Transform>().Select(Look).OrderBy(p => p.position.x).ToArray();
        Assert.Contains("wood.jpg", string.Concat(parts.Select(p => p.text)));
        Workshop.FinishToy("ControllerSea", "15", "Nessie");

        Play.Press(KeyCode.G);
        Entry("Nessie", "Spawn").GetComponent<Button>().onClick.Invoke();
        Assert.False(Player._MyCreations.activeSelf);
        // The sea controller brings BuoyancyForce, so the single such object is the spawned toy,
        // which appears 2 units ahead of the camera.
        Transform toy = ((Component)Object.FindObjectsOfType(typeof(BuoyancyForce)).Single()).transform, camera = Camera.main.transform;
        Near(camera.position + camera.forward * 2, toy.position);
        Near(rootScale, toy.localScale);
        var loaded = toy.Cast<Transform>().Select(Look).OrderBy(p => p.position.x).ToArray();
        Assert.Equal(parts.Select(p => p.text), loaded.Select(p => p.text));
        for (int i = 0; i < parts.Length; i++)
        {
            Near(parts[i].position, loaded[i].position);
            Near(parts[i].rotation, loaded[i].rotation);
            Near(parts[i].scale, loaded[i].scale);
        }
        Assert.Equal(_Functions_Engine._Type_.SeaController, toy.GetComponent<_Functions_Engine>().FunctionType);
        Assert.Equal(15, toy.GetComponent<_Functions_Engine>().Speed);
        Assert.Equal(6, toy.GetComponent<Rigidbody>().mass);
        Assert.True(toy.GetComponent<BuoyancyForce>().DragInFluid == 4 && toy.GetComponent<BuoyancyForce>().SplashForceFactor == 24);
    }

    [Fact]
    public void The_creations_panel_lists_deletes_closes_rebuilds_and_spawns_a_ship_with_its_sail()
    {
        // The data folders are made in a fresh temp directory; the 27 values follow the save
        // layout: a 12-line SHIP header with controller None, then one SHIP_Sail part.
        string data = Directory.CreateTempSubdirectory().FullName + "/Data", creations = data + "/Creations/";
        Directory.CreateDirectory(data + "/Textures");
        Directory.CreateDirectory(creations); // all the data folders there: Start leaves them
        object[] ship = { "SHIP", "Ark", "SHIP_Body", "None", 0, "NoTexture", 0.5f, 0.5f, 1, 1, 0.5f, 0.25f,
            "SHIP_Sail", 0.3f, 0.2f, 0.1f, 0, 0.7071068f, 0, 0.7071068f, 0.2f, 0.2f, 0.2f, "sail.jpg", 0, 1, 1 };
        byte[] jpg = new Texture2D(4, 2).EncodeToJPG();
        // Three copies of one file: Ark with a thumbnail, Gone with one to be deleted, and Ghost
        // without one.
        foreach (string toy in new[] { "Ark", "Gone", "Ghost" }) File.WriteAllLines(creations + toy + ".santoy", ship.Select(l => l.ToString()));
        File.WriteAllBytes(creations + "Ark_Thumbnail.jpg", jpg);
        File.WriteAllBytes(creations + "Gone_Thumbnail.jpg", jpg);
        File.WriteAllBytes(data + "/Textures/sail.jpg", jpg);
        Workshop.Build(Path.GetDirectoryName(data));
        Play.Frames(2);
        // Three toys and two thumbnails: starting up neither adds nor removes files here.
        Assert.Equal(5, Directory.GetFiles(creations).Length);
        GameObject panel = Player._MyCreations;
        string[] Names() => Entries().Select(b => b.Find("Name").GetComponent<Text>().text).Order().ToArray();

        Play.Press(KeyCode.G);
        Assert.Equal(new[] { "Ark", "Ghost", "Gone" }, Names());
        // Ark's thumbnail is the 4 pixel wide JPG; Ghost has no thumbnail, so its image has no
        // sprite.
        Assert.Equal(4, Entry("Ark", "Img").GetComponent<Image>().sprite.texture.width);
        Assert.Null(Entry("Ghost", "Img").GetComponent<Image>().sprite);
        Entry("Gone", "Delete").GetComponent<Button>().onClick.Invoke();
        Play.Frames(1);
        Assert.False(File.Exists(creations + "Gone.santoy") || File.Exists(creations + "Gone_Thumbnail.jpg"));
        Assert.Equal(new[] { "Ark", "Ghost" }, Names());
        Workshop.Get<Button>(panel, "Close").onClick.Invoke();
        Assert.True(!panel.activeSelf && Player.enabled);

        File.Copy(creations + "Ark.santoy", creations + "Boat.santoy");
        // After Tab the list holds the copied Boat, so the folder is read again.
        Play.Press(KeyCode.Tab);
        Assert.Equal(new[] { "Ark", "Boat", "Ghost" }, Names());
        // Ghost's file is removed while its row is still listed: spawning it closes the panel and
        // creates nothing.
        File.Delete(creations + "Ghost.santoy");
        Entry("Ghost", "Spawn").GetComponent<Button>().onClick.Invoke();
        Assert.False(panel.activeSelf);
        Assert.Empty(Object.FindObjectsOfType(typeof(BuoyancyForce)));

        Play.Press(KeyCode.G);
        Entry("Ark", "Spawn").GetComponent<Button>().onClick.Invoke();
        Play.Frames(1);
        Transform spawned = ((Component)Object.FindObjectsOfType(typeof(BuoyancyForce)).Single()).transform;
        Assert.Null(spawned.GetComponent<_Functions_Engine>());
        // The sail is rebuilt: a clone of the loaded one takes its place under the toy
        Assert.Equal(new[] { "SHIP_Sail(Clone)" }, spawned.Cast<Transform>().Select(p => p.name));
        var sail = Look(spawned.GetChild(0));
        Assert.Equal("SHIP_Sail" + new Color(0, 1, 1) + "sail.jpg", sail.text);
        // The expected values are the saved pose divided by the header's last three numbers (1,
        // 0.5, 0.25): position (0.3, 0.2, 0.1) becomes (0.3, 0.4, 0.4), and scale 0.2 becomes
        // (0.2, 0.4, 0.8).
        Near(new Vector3(0.3f, 0.4f, 0.4f), sail.position);
        // The saved quaternion is a quarter turn about y, which takes (1, 1, 1) to (1, 1, -1).
        Near(new Vector3(1, 1, -1), sail.rotation);
        Near(new Vector3(0.2f, 0.4f, 0.8f), sail.scale);
    }
}
