/*
 * Runs three single components through the test engine's frame loop, each after Engine.Reset: a
 * timed self-destruct, the gizmo lines Wind draws when selected, and the data folders the save
 * system makes on its first step.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class OtherTests
{
    [Fact]
    public void SelfDestroyer_ends_its_object_seven_seconds_after_it_starts()
    {
        Engine.Reset();
        var audier = new GameObject("Audier");
        audier.AddComponent<SelfDestroyer>();
        // The two checks straddle step 350, so the object must outlive step 349 and be gone by
        // step 351.
        Engine.Step(349);
        Assert.True(audier);
        Engine.Step(2);
        Assert.False(audier);
    }

    [Fact]
    public void Wind_draws_its_arrow_and_the_arrow_turned_about_z()
    {
        Engine.Reset();
        var wind = new GameObject("Wind").AddComponent<Wind>();
        wind.transform.position = new Vector3(10, 0, 0);
        Engine.SendMessage(wind, "OnDrawGizmosSelected");
        Assert.Equal(16, Gizmos.lines.Count);
        Assert.True(Gizmos.lines[0].from == new Vector3(10, 0, 1.5f));
        Assert.True(Gizmos.lines[0].to == new Vector3(11, 0, 0.5f));
        Assert.True(Gizmos.lines[8].to == new Vector3(10, 1, 0.5f));
    }

    [Fact]
    public void Save_Load_System_makes_the_data_folders_when_one_is_missing_and_keeps_the_saved_toys()
    {
        Engine.Reset();
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Application.dataPath + "/Data/Creations");
        File.WriteAllText(Application.dataPath + "/Data/Creations/old.santoy", "PLANE");
        new GameObject("Camera").AddComponent<Save_Load_System>();
        Engine.Step();
        Assert.True(Directory.Exists(Application.dataPath + "/Data/Textures"));
        Assert.True(File.Exists(Application.dataPath + "/Data/Creations/old.santoy"));
    }
}
