using System.IO;
using UnityEngine;
using Xunit;

public class WorkshopTests
{
    /// <summary>
    /// Builds a fresh workshop in a new temporary directory and advances two frames, so each call
    /// gives the test a clean scene to enter tables in.
    /// </summary>
    internal static void Start()
    {
        Workshop.Build(Directory.CreateTempSubdirectory().FullName);
        Play.Frames(2);
    }

    /// <summary>
    /// Passes only when the editor is open in the given mode with that palette shown and camera
    /// movement enabled while the player object is hidden.
    /// </summary>
    static void AssertInMode(_Toy_Editing_Controller._Editortype mode, GameObject palette)
    {
        Assert.True(Workshop.Editor.IN_EDITOR_);
        Assert.Equal(mode, Workshop.Editor._EditorType);
        Assert.True(palette.activeSelf);
        Assert.True(Workshop.Editor.GetComponent<_EDITOR_Movement_Camera>().enabled);
        Assert.False(Workshop.Player.activeSelf);
    }

    [Fact]
    public void Each_table_opens_its_mode_in_turn_and_not_before_its_step_is_due()
    {
        Start();
        // With no plane built yet, tables 2 and 1 must leave the player active and the editor
        // closed.
        Workshop.EnterTable(2);
        Workshop.EnterTable(1);
        Assert.False(Workshop.Editor.IN_EDITOR_);
        Assert.True(Workshop.Player.activeSelf);

        Workshop.EnterTable(0);
        AssertInMode(_Toy_Editing_Controller._Editortype.Editing_, Workshop.Editor._AirPackPalette_ROOTS);
        Assert.Null(Workshop.Editor.transform.parent);

        // Rebuilds the scene, so the editing state from table 0 above does not carry over.
        Start();
        Workshop.BuildPlane();
        Workshop.EnterTable(0);
        // Once the plane is built, table 0 no longer opens the editor.
        Assert.False(Workshop.Editor.IN_EDITOR_);
        Workshop.EnterTable(1);
        AssertInMode(_Toy_Editing_Controller._Editortype.Painting_, Workshop.Editor._PaintPackPalette);
        Assert.True(Workshop.Editor._Continue__2.activeSelf);

        // Clicking the painting continue button is what lets table 2 open functions mode.
        Play.ClickOn(Workshop.Editor._Continue__2.transform);
        Workshop.EnterTable(2);
        AssertInMode(_Toy_Editing_Controller._Editortype.Functions_, Workshop.Editor._FunctionsPackPalette);
        Assert.True(Workshop.Editor._Cancel__3.activeSelf);
    }
}
