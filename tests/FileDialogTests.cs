/*
 * Exercises the file dialog on real folders. Each test writes files into a new temporary folder,
 * builds the workshop on it and opens the dialog, then inspects the page on show. Listing adds one
 * entry per frame, so tests choose how many frames to let pass, and several act while a listing is
 * still under way. The dialog's public methods are called directly in place of clicks, and the
 * last test goes from the + texture button to a painted part.
 */
using System.IO;
using System.Linq;
using StbImageWriteSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FileDialogTests
{
    /// <summary>
    /// The current test's temporary folder; the last test sets it itself, since it does not use
    /// Open.
    /// </summary>
    static string data;
    static _FileDialogExplorer_ dialog => Workshop.Editor.DialogExplorer.GetComponent<_FileDialogExplorer_>();
    static GameObject root => dialog._FileDialogExplorer_ROOT_GM;
    /// <summary>
    /// Opening a folder swaps in another page object, so tests compare pages with Assert.Same.
    /// </summary>
    static Transform Page => Workshop.Get<ScrollRect>(root, "Scroll View").content;
    /// <summary>
    /// Only the page's direct children are searched; an entry not yet listed gives a
    /// NullReferenceException.
    /// </summary>
    static Button Item(string name) => Page.Find(name).GetComponent<Button>();

    // A folder ("x/"), a text file, or a noise image (32 px when named big*, else 2 px).
    static void Write(string path)
    {
        // For a path ending in / this creates that folder and returns; for a file it creates the
        // parent folders.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        if (path.EndsWith("/")) return;
        int size = Path.GetFileName(path).StartsWith("big") ? 32 : 2;
        var pixels = new byte[size * size * 3];
        // The fixed seed gives the same noise every time. Noise barely compresses, so a 32 px PNG,
        // 3072 raw bytes, stays over the 1 KB limit the hover test sets, while a 2 px PNG stays
        // far under it.
        new System.Random(1).NextBytes(pixels);
        using var s = File.Create(path);
        if (path.EndsWith(".png")) new ImageWriter().WritePng(pixels, size, size, ColorComponents.RedGreenBlue, s);
        else if (path.EndsWith(".tga")) new ImageWriter().WriteTga(pixels, size, size, ColorComponents.RedGreenBlue, s);
        else s.Write("hello"u8);
    }

    // Files in a new data folder, the workshop built, the dialog opened as the "+" texture button does.
    static void Open(bool imagesOnly, int frames, params string[] files)
    {
        data = Directory.CreateTempSubdirectory().FullName;
        foreach (string f in files) Write(Path.Combine(data, f));
        Workshop.Build(data);
        dialog.ImagesONLY = imagesOnly;
        // Two frames run before Add_Texture opens the dialog; the frames that follow decide how
        // far the first listing has got.
        Play.Frames(2);
        Workshop.Editor.Add_Texture();
        Play.Frames(frames);
    }

    static Button TextureButton(System.Func<Button, bool> match)
    {
        Transform list = Workshop.Editor._PAINT_TextureContent.transform.GetChild(0);
        return Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).GetComponent<Button>()).First(match);
    }

    [Fact]
    public void Lists_folders_then_files_a_frame_each_coloured_by_kind()
    {
        Open(false, 1, "Sub/", "a.png", "b.exe", "c.txt", "d.dat");
        Transform loading = root.transform.Find("Panel_LoadingPanel");
        // After one frame the page holds the first of six entries: the folders Data and Sub and
        // the four files.
        Assert.Equal(1, Page.childCount);
        Assert.True(loading.gameObject.activeSelf);
        Assert.Equal("1/6", loading.Find("State").GetComponent<Text>().text);

        Play.Frames(6);
        Assert.False(loading.gameObject.activeSelf);
        Assert.Equal(new[] { "Data", "Sub" }, new[] { Page.GetChild(0).name, Page.GetChild(1).name }.OrderBy(n => n));
        foreach (var (name, colour) in new[] { ("Sub", Color.white), ("a.png", Color.green), ("b.exe", Color.cyan), ("c.txt", Color.grey), ("d.dat", Color.yellow) })
        {
            Color shown = Item(name).GetComponent<Image>().color;
            Assert.True((shown.r, shown.g, shown.b) == (colour.r, colour.g, colour.b), name);
        }
    }

    [Fact]
    public void Images_only_lists_images_with_tga_and_folders()
    {
        // With ImagesONLY set, b.exe and c.txt are left out, so the four entries are Data, Sub,
        // a.png and t.tga.
        Open(true, 10, "Sub/", "a.png", "t.tga", "b.exe", "c.txt");
        Assert.True(root.transform.Find("IMGInfo").gameObject.activeSelf);
        Assert.Equal(4, Page.childCount);
        Assert.NotNull(Page.Find("t.tga"));
    }

    [Fact]
    public void Opens_folders_goes_back_and_opens_typed_locations()
    {
        Open(true, 1, "Sub/Inner/", "Sub/x.png", "a.png", "b.png", "c.png");
        string sub = Path.Combine(data, "Sub");
        var path = Workshop.Get<InputField>(root, "InputField_ExplorePath");
        var backInfo = Workshop.Get<Text>(root, "Button_Back/BackInfo/State");
        // Sub is opened before its parent's files are listed. One frame later its page holds only
        // Inner, because x.png is not yet listed.
        Transform first = Page;
        dialog._A_DIALOG_OpenClickedButton(Item("Sub")); // before the files are listed
        Play.Frames(1);
        Assert.Equal(new[] { "Inner" }, Page.Cast<Transform>().Select(t => t.name));
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal((sub, data), (path.text, backInfo.text));

        // Back, pressed before x.png is listed, brings back the same first page with no x.png
        // carried onto it and the Sub page gone; ---- means there is nowhere further back.
        Workshop.Get<Button>(root, "Button_Back").onClick.Invoke(); // before x.png is listed
        Play.Frames(2);
        Assert.Same(first, Page);
        Assert.Null(Page.Find("x.png"));
        Assert.True(first.gameObject.activeSelf);
        Assert.Equal(1, first.parent.childCount);
        Assert.Equal((data, "----"), (path.text, backInfo.text));

        // A typed path opens a page named after it, whose back label names the page it left. The
        // same path typed again logs a warning, and a missing folder logs an error.
        path.text = Path.Combine(sub, "Inner");
        dialog._A_DIALOG_OpenTypedLocation();
        Assert.Equal(("Page: " + path.text, data), (Page.name, backInfo.text));
        dialog._A_DIALOG_OpenTypedLocation();
        Assert.StartsWith("Warning: File Dialog WARNING", Debug.log.Last());
        path.text = Path.Combine(data, "Missing");
        dialog._A_DIALOG_OpenTypedLocation();
        Assert.StartsWith("Error: File Dialog ERROR", Debug.log.Last());

        // Nothing loaded: after closing with the history cleared, a typed location opens as the first page
        dialog._Z_CLOSE_DIALOG(true);
        dialog._Z_OPEN_DIALOG_QUICK(false);
        // The link gives Sub an entry named Locked, which the test expects to throw
        // UnauthorizedAccessException when opened.
        Directory.CreateSymbolicLink(Path.Combine(sub, "Locked"), "/proc/1/map_files");
        path.text = sub;
        dialog._A_DIALOG_OpenTypedLocation();
        Play.Frames(4);
        Assert.Equal(("Page: " + sub, "----"), (Page.name, backInfo.text));

        // A folder that can't be read opens nothing and leaves the history as it was
        Assert.Throws<System.UnauthorizedAccessException>(() => dialog._A_DIALOG_OpenClickedButton(Item("Locked")));
        // After that failure Inner still opens, and typing its shown path again warns, as it did
        // at the first page.
        dialog._A_DIALOG_OpenClickedButton(Item("Inner"));
        dialog._A_DIALOG_OpenTypedLocation();
        Assert.StartsWith("Warning: File Dialog WARNING", Debug.log.Last());
    }

    [Fact]
    public void Drives_open_close_and_move_with_the_mouse()
    {
        Open(true, 1, "a.png", "b.png", "Data/Textures/t.png");
        var drives = Workshop.Get<Dropdown>(root, "Drivers");
        string textures = data + "/Data/Textures/";
        // The drive list holds the first logical drive and ends with the workshop's texture
        // folder, trailing slash included.
        Assert.Contains(drives.options, o => o.text == Directory.GetLogicalDrives()[0]);
        Assert.Equal(textures, drives.options.Last().text);
        Transform viewport = Page.parent;
        // Setting the caption and calling OnDriverValueChanged while the first folder is still
        // listing must leave the texture folder's page on show.
        drives.captionText.text = textures; // while the first folder is still being listed
        dialog.OnDriverValueChanged();
        Play.Frames(2);
        Assert.Equal("Page: " + textures, Page.name);
        Assert.NotNull(Page.Find("t.png"));

        // Closing with false only hides the dialog, and a quick open shows the same page again;
        // closing with true leaves the viewport with no pages once a frame has passed.
        dialog._Z_CLOSE_DIALOG(false);
        Assert.False(root.activeSelf);
        dialog._Z_OPEN_DIALOG_QUICK(false);
        Assert.True(root.activeSelf && Page.name == "Page: " + textures);
        dialog._Z_CLOSE_DIALOG(true);
        Play.Frames(1);
        Assert.Equal(0, viewport.childCount);
        dialog._Z_OPEN_DIALOG(true, data);
        Play.Frames(3);
        Assert.NotNull(Page.Find("a.png"));

        // From here the dialog's root follows the mouse each frame until a right click, after
        // which the mouse moves alone.
        dialog._M_MovewWithDialog();
        Input.mousePosition = new Vector3(300, 200, 0);
        Play.Frames(1);
        Assert.True(root.transform.position == new Vector3(300, 200, 0));
        Play.Click(1);
        Input.mousePosition = new Vector3(10, 10, 0);
        Play.Frames(1);
        Assert.True(root.transform.position == new Vector3(300, 200, 0));
    }

    [Fact]
    public void Hover_shows_file_and_folder_info_and_previews_within_the_limit()
    {
        Open(true, 10, "small.png", "big.png", "Few/x.dat", "Many/");
        for (int i = 0; i < 501; i++) File.WriteAllText(Path.Combine(data, "Many", i + ".dat"), "");
        // The limit is lowered to 1024 bytes so that big.png is refused. The 501 files are written
        // after the listing, so the folder's count is read at hover time.
        dialog.MaximumBytesLimit = 1024;
        Transform viewer = root.transform.Find("Panel_ImageViewer");
        var image = Workshop.Get<Image>(root, "Panel_ImageViewer/Image");
        var info = Workshop.Get<Text>(root, "FileInfo");

        dialog._A_DIALOG_RefreshImage(Item("small.png"));
        Assert.True(viewer.gameObject.activeSelf);
        Assert.Equal(2, image.sprite.texture.width);
        Assert.Equal("Type: File, Size: 0Kb, Extension: .png", info.text);

        dialog._A_DIALOG_RefreshImage(Item("big.png"));
        Assert.Null(image.sprite);
        Assert.Contains("Maximum File Size Limit: 1Kb", viewer.Find("ErrorInfo").GetComponent<Text>().text);

        dialog._A_DIALOG_RefreshImage(Item("Few"));
        Assert.False(viewer.gameObject.activeSelf);
        Assert.Equal("Type: Folder, Files & Folders Inside: 1", info.text);
        dialog._A_DIALOG_RefreshImage(Item("Many"));
        // The 501 entries are shown in red, while Few's single entry was shown plain.
        Assert.Equal("Type: Folder, Files & Folders Inside: <color=red>501</color>", info.text);

        dialog._A_DIALOG_ImageViewerToggle();
        dialog._A_DIALOG_RefreshImage(Item("small.png"));
        Assert.False(viewer.gameObject.activeSelf);
    }

    [Fact]
    public void Picking_with_left_control_deletes_the_file_instead()
    {
        Open(true, 10, "gift.png");
        // With LeftControl held, picking deletes the file and copies nothing into Data/Textures.
        Input.SetKey(KeyCode.LeftControl, true);
        dialog._A_DIALOG_OpenClickedButton(Item("gift.png"));
        Assert.False(File.Exists(data + "/gift.png"));
        Assert.False(File.Exists(data + "/Data/Textures/gift.png"));
    }

    [Fact]
    public void Picking_puts_an_image_on_an_object_and_a_text_file_in_a_text()
    {
        Open(false, 10, "gift.png", "note.txt");
        var target = new GameObject("Target", typeof(Renderer));
        var text = new GameObject("Text", typeof(Text)).GetComponent<Text>();
        // With TextureOnObject and SimulateText on the dialog, a picked image becomes the target's
        // texture and a text file's contents go into the Text. Nothing is copied, and the dialog
        // stays open.
        dialog.gameObject.AddComponent<TextureOnObject>().TargetObject = target;
        dialog.gameObject.AddComponent<SimulateText>().TargetText = text;

        dialog._A_DIALOG_OpenClickedButton(Item("gift.png"));
        Assert.Equal("gift.png", target.GetComponent<Renderer>().material.mainTexture.name);
        Assert.Equal("", text.text);
        dialog._A_DIALOG_OpenClickedButton(Item("note.txt"));
        Assert.Equal("hello", text.text);
        Assert.False(File.Exists(data + "/Data/Textures/gift.png"));
        Assert.True(root.activeSelf);
    }

    [Fact]
    public void An_image_picked_at_the_paint_table_is_listed_and_painted_onto_a_part()
    {
        data = Directory.CreateTempSubdirectory().FullName;
        Write(data + "/gift.png");
        Workshop.Build(data);
        Play.Frames(2);
        Workshop.BuildPlane();
        Workshop.EnterTable(1);
        TextureButton(b => b.transform.Find("TXT")?.GetComponent<Text>().text == "+").onClick.Invoke();
        Play.Frames(10);
        // At the paint table the pick copies gift.png into Data/Textures and closes the dialog.
        // The new list button, whose sprite carries the file name, then paints the clicked part.
        dialog._A_DIALOG_OpenClickedButton(Item("gift.png"));
        Play.Frames(1);
        Assert.True(File.Exists(data + "/Data/Textures/gift.png"));
        Assert.False(root.activeSelf);
        TextureButton(b => b.GetComponent<Image>().sprite?.name == "gift.png").onClick.Invoke();
        Transform part = Workshop.Editor._MySelectedRoot.transform.GetChild(0).GetChild(0);
        Play.ClickOn(part);
        Assert.Equal("gift.png", part.GetComponent<Renderer>().material.mainTexture?.name);
    }
}
