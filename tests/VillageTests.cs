/*
 * Plays the multiplayer village offline. Village.Build makes a fresh scene and player for each
 * test, and results are read back from Village.Chat, GUI.labels, PlayerPrefs and the Application
 * flags. The tests cover joining and the pause menu, chat, tasks, level-locked utilities, the
 * friend and the ship, chat cheats, god mode spawning, leaving, and spawning saved toys over the
 * network. The LEVEL value in PlayerPrefs ties many of them together: tasks, cheats and creations
 * raise it, and utilities unlock by it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The village in Photon's offline mode, played through the frame loop.
public class VillageTests
{
    static GameObject UI(string path) => Village.Find("Canvas/" + path);
    /// <summary>
    /// Counts the objects tagged Finish, the tag every god mode spawn carries in the test below.
    /// </summary>
    static int Spawned() => ((GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject))).Count(g => g.tag == "Finish");
    /// <summary>
    /// Positions here must match within 0.05 unless a looser bound is passed.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float within = 0.05f) => Assert.InRange(Vector3.Distance(expected, actual), 0, within);

    [Fact]
    public void Joining_finds_the_UI_says_hello_lists_the_players_and_shows_offline_mode()
    {
        Player_Controller player = Village.Build().GetComponent<Player_Controller>();
        PhotonNetwork.playerName = "Rudolph"; // named after the spawn: the chat and the list agree
        Play.Frames(2);
        Assert.Same(UI("InfoObject").GetComponent<Text>(), player.UI_ObjectInfo);
        Assert.False(UI("TASKS").activeSelf);
        Assert.False(UI("Credits").activeSelf);
        Assert.Contains("Player <color=cyan>Rudolph</color> has been connected!", Village.Chat);
        // The offline state is reported through an immediate mode GUI label.
        Assert.Contains("Offline Mode", GUI.labels);
        Play.Press(KeyCode.Escape);
        Assert.True(UI("P_MENU").activeSelf);
        // The list text is the count in brackets, a space and a newline, then one name per line.
        Assert.Equal("Connected Players [1] \nRudolph" + Environment.NewLine, UI("P_MENU/Panel/Players").GetComponent<Text>().text);
        UI("P_MENU/Panel/Resume").GetComponent<Button>().onClick.Invoke();
        Assert.False(UI("P_MENU").activeSelf);
    }

    [Fact]
    public void T_opens_the_chat_and_Return_sends_the_line_to_all()
    {
        Village.Build();
        Play.Frames(1);
        // T focuses the chat entry; Return sends its line under the default name, empties the
        // field and drops focus.
        Play.Press(KeyCode.T);
        Assert.Same(UI("CHAT/ChatEntry"), EventSystem.current.currentSelectedGameObject);
        UI("CHAT/ChatEntry").GetComponent<InputField>().text = "Ho ho ho";
        Play.Press(KeyCode.Return);
        Assert.EndsWith(Environment.NewLine + "Santa: Ho ho ho", Village.Chat);
        Assert.Equal("", UI("CHAT/ChatEntry").GetComponent<InputField>().text);
        Assert.Null(EventSystem.current.currentSelectedGameObject);
    }

    [Fact]
    public void A_task_adds_its_level_once_ticks_the_panel_and_the_last_one_rolls_the_credits()
    {
        Village.Build();
        PlayerPrefs.SetInt("LEVEL", 10);
        // Every task but 9 is already complete, so finishing task 9 through the first utility
        // completes the last one.
        foreach (int task in new[] { 1, 2, 3, 4, 5, 6, 7, 8, 10, 11, 12 })
        {
            PlayerPrefs.SetString("TASK_" + task, "Completed");
        }
        Play.Frames(1);
        Play.Press(KeyCode.P);
        Assert.True(UI("TASKS").activeSelf);
        Play.Press(KeyCode.P);
        Assert.False(UI("TASKS").activeSelf);
        Play.Press(KeyCode.L);
        Village.Utility(1);
        // Using the utility twice adds the task's level only once: 10 becomes 50, not 90.
        Village.Utility(1);
        Assert.Equal(50, PlayerPrefs.GetInt("LEVEL"));
        Assert.True(UI("TASK_Completed").GetComponent<Animation>().isPlaying);
        Play.Frames(1);
        // The tick and the level text update on the next frame, and with every task done the
        // credits roll.
        Assert.True(UI("TASKS/Scroll View/Viewport/Content/TASK_9/img").GetComponent<Image>().enabled);
        Assert.Equal("Level: 50", UI("TASKS/LEVEL").GetComponent<Text>().text);
        Assert.True(UI("Credits").activeSelf);
        Assert.True(GameObject.Find("CreditsCamera").GetComponent<Animation>().isPlaying);
    }

    [Fact]
    public void Utilities_unlock_by_level_spawn_before_the_camera_and_the_gun_fires_while_held()
    {
        Village.Build();
        Play.Frames(1);
        Play.Press(KeyCode.L);
        Assert.True(UI("UTILITIES").activeSelf);
        Village.Utility(1);
        // At the start level the first utility spawns nothing.
        Assert.Null(GameObject.Find("Radio(Clone)"));
        PlayerPrefs.SetInt("LEVEL", 101);
        Play.Frames(1);
        // At level 101 only items 4 and 5 keep their Raycaster active, and the radio of item 1 now
        // spawns.
        Assert.Equal(new[] { false, false, false, true, true }, Enumerable.Range(1, 5).Select(n => UI("UTILITIES/Scroll View/Viewport/Content/ITEM_" + n + "/Raycaster").activeSelf));
        Transform camera = Camera.main.transform;
        Village.Utility(1);
        // Utilities appear 1.5 units ahead of the camera, and Delete removes the radio again.
        Near(camera.position + camera.forward * 1.5f, GameObject.Find("Radio(Clone)").transform.position);
        Play.Press(KeyCode.Delete);
        Assert.Null(GameObject.Find("Radio(Clone)"));
        Village.Utility(3);
        Transform gun = GameObject.Find("Gun_EDDP_HAARPPP").transform;
        Near(camera.position + camera.forward * 1.5f, gun.position);
        // The button is held across a frame before the click so that the gun fires while held; the
        // bullet must start within 1 unit of the gun's P point.
        Input.SetMouseButton(0, true);
        Play.Frames(1);
        Play.Click(1);
        Near(gun.FindChild("P").position, GameObject.Find("Bullet(Clone)").transform.position, 1);
    }

    [Fact]
    public void The_friend_follows_until_Delete_and_the_ship_respawns_and_rides_with_its_wheel()
    {
        GameObject player = Village.Build();
        PlayerPrefs.SetInt("LEVEL", 401);
        Play.Frames(1);
        Play.Press(KeyCode.L);
        Village.Utility(5);
        Transform friend = GameObject.Find("MyFriend(Clone)").transform;
        // Forty frames let the friend reach the player; only the horizontal distance is checked.
        Play.Frames(40);
        Vector3 apart = friend.position - player.transform.position;
        Assert.True(new Vector3(apart.x, 0, apart.z).magnitude < 1, "the friend came");
        Assert.Equal("Run_Elve", friend.GetComponent<Animation>().playing);
        Play.Press(KeyCode.Delete);
        Assert.False(friend);

        Village.Utility(4);
        GameObject first = GameObject.FindWithTag("_Ship");
        first.transform.position += Vector3.right * 20; // it sailed away
        // Calling the ship again replaces the one that was moved: the old ship is gone, and the
        // new one sits 40 above ENVIRO_SPAWN_Ship with the player beside it.
        Village.Utility(4);
        Play.Frames(1);
        Transform ship = GameObject.FindWithTag("_Ship").transform;
        Assert.False(first);
        Near(GameObject.Find("ENVIRO_SPAWN_Ship").transform.position + Vector3.up * 40, ship.position);
        Near(ship.position, player.transform.position, 0.5f);
        // Middle click takes the wheel by parenting the player to the ship, which then moves on
        // the C axes and carries the player along; a second middle click unparents the player.
        Play.Click(2);
        Assert.Same(ship, player.transform.parent);
        Vector3 start = ship.position;
        Play.Hold("VerticalC", 1, 10);
        Play.Hold("HorizontalC", 1, 10);
        Assert.True(ship.position.z > start.z + 1, "the ship sailed");
        Assert.True(ship.rotation.y > 0, "the ship turned");
        Near(ship.position, player.transform.position, 0.5f);
        Assert.Equal("Ship Wheel, press <color=red>Middle Mouse</color> to release", player.GetComponent<Player_Controller>().UI_ObjectInfo.text);
        Play.Click(2);
        Assert.Null(player.transform.parent);
    }

    [Fact]
    public void Cheats_teleport_write_to_the_chat_add_levels_clear_data_roll_credits_and_write_the_cheat_list()
    {
        GameObject player = Village.Build();
        Play.Frames(1);
        Village.Cheat("/AddLevel");
        Assert.Equal(125, PlayerPrefs.GetInt("LEVEL"));
        string[] places = { "A", "B", "C", "D", "E", "Special" };
        // Teleport places map in order to the spawn points, from A at ENVIRO_SPAWN_Obj980 to
        // Special at ENVIRO_SPAWN_Obj985.
        for (int i = 0; i < places.Length; i++)
        {
            Village.Cheat("/Teleport_" + places[i]);
            Near(GameObject.Find("ENVIRO_SPAWN_Obj98" + i).transform.position, player.transform.position);
        }
        Village.Cheat("/P_ID");
        // P_ID appends a small-size line naming the player object with its ids.
        Assert.EndsWith("<size=10>--Player(Clone) = [ID]1001, [OID] 1</size>", Village.Chat);
        Village.Cheat("/Clear_Chat");
        Assert.Equal("", Village.Chat);
        Village.Cheat("/Greeting");
        Village.Cheat("/Time");
        Assert.Contains("Hohoho! Welcome player", Village.Chat);
        // Time writes the current year into the last chat line.
        Assert.Contains(DateTime.Now.Year.ToString(), Village.Chat.Split(Environment.NewLine).Last());
        Village.Cheat("/Destp1");
        Village.Cheat("/Clear_Data");
        Assert.Equal(0, PlayerPrefs.GetInt("LEVEL"));
        // CreditsNOGUI brings in the credits camera without the Credits UI; the plain Credits
        // cheat shows the UI, which Escape closes.
        Village.Cheat("/CreditsNOGUI");
        Assert.True(GameObject.Find("CreditsCamera"));
        Assert.False(UI("Credits").activeSelf);
        Village.Cheat("/Credits");
        Assert.True(UI("Credits").activeSelf);
        Play.Press(KeyCode.Escape);
        Assert.False(UI("Credits").activeSelf);
        // No log entry may start with Exception anywhere in the whole cheat run.
        Assert.DoesNotContain(Debug.log, entry => entry.StartsWith("Exception"));

        // CHON writes the list, then opens it with the desktop's program, which is not here.
        Village.Cheat("/CHON");
        Assert.StartsWith("Silent Santa 3 _ CHEATS", File.ReadAllText(Application.dataPath + "/Cheats.txt"));
        // The file is blanked so that the check after Return shows the list was written again.
        File.WriteAllText(Application.dataPath + "/Cheats.txt", "");
        Play.Press(KeyCode.Return);
        Assert.Contains("- CHON [show cheats information]", File.ReadAllText(Application.dataPath + "/Cheats.txt"));
    }

    [Fact]
    public void GodMode_flies_spawns_by_key_and_cheat_turns_and_removes_what_it_spawned()
    {
        GameObject player = Village.Build();
        Play.Frames(1);
        Village.Cheat("/GodMode");
        Assert.Equal(275, PlayerPrefs.GetInt("LEVEL"));
        // Holding Space for ten frames lifts the player above 4; once released, it hovers at that
        // height instead of falling.
        Input.SetKey(KeyCode.Space, true);
        Play.Frames(10);
        Input.SetKey(KeyCode.Space, false);
        float height = player.transform.position.y;
        Play.Frames(5);
        Assert.True(height > 4 && player.transform.position.y == height, "flies and hovers");
        // The ten keys spawn ten objects and the five Spawn cheats five more, fifteen tagged
        // Finish in all.
        Play.Hold("Mouse Y", -4.5f, 1);
        var keys = new[] { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9, KeyCode.Alpha0, KeyCode.Backspace };
        var names = new[] { "House", "House2", "Light", "Bench", "Trash", "Santa_Neutral", "Santa_Sleep", "Santa_Crouch", "Elve_Dance", "Elve_Sit" };
        for (int i = 0; i < keys.Length; i++)
        {
            Play.Press(keys[i]);
            Assert.Equal("Finish", GameObject.Find(names[i] + "(Clone)").tag);
        }
        foreach (string name in new[] { "House", "House2", "Light", "Bench", "Trash" })
        {
            Village.Cheat("/Spawn_" + name);
        }
        Assert.Equal(15, Spawned());
        // The last PhotonView found is taken as a spawned object; holding R turns it, and a right
        // click removes it.
        Transform top = ((PhotonView)UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)).Last()).transform;
        Input.SetKey(KeyCode.R, true);
        Play.Frames(5);
        Input.SetKey(KeyCode.R, false);
        Assert.True(top.rotation.y > 0, "R turns it");
        Play.Click(1);
        Assert.False(top);
        Assert.Equal(14, Spawned());
        // Spawp followed by a view id puts the player 2 above that object.
        Village.Cheat("/Spawp" + GameObject.Find("House(Clone)").GetComponent<PhotonView>().viewID);
        Near(GameObject.Find("House(Clone)").transform.position + Vector3.up * 2, player.transform.position, 0.5f);
    }

    [Fact]
    public void Disconnect_and_Quit_say_goodbye_destroy_own_objects_and_leave()
    {
        // Each button runs in a fresh village, since leaving destroys the player.
        foreach (string button in new[] { "Disconnect", "QuitToDeskop" })
        {
            GameObject player = Village.Build();
            PlayerPrefs.SetInt("LEVEL", 10);
            Play.Frames(1);
            Play.Press(KeyCode.L);
            Village.Utility(1);
            GameObject radio = GameObject.Find("Radio(Clone)");
            Play.Press(KeyCode.Escape);
            UI("P_MENU/Panel/" + button).GetComponent<Button>().onClick.Invoke();
            Play.Frames(1);
            // Both buttons announce the leave, destroy the player and its radio, and disconnect;
            // only Disconnect loads level 0, and only Quit sets the quit flag.
            Assert.EndsWith("Player <color=red>Santa</color> has been disconnected!", Village.Chat);
            Assert.False(player);
            Assert.False(radio);
            Assert.False(PhotonNetwork.connected);
            Assert.Equal(button == "Disconnect", Application.levelsLoaded.SequenceEqual(new[] { 0 }));
            Assert.Equal(button == "QuitToDeskop", Application.quit);
            Assert.DoesNotContain(Debug.log, entry => entry.StartsWith("Exception") || entry.StartsWith("Error"));
        }
    }

    [Fact]
    public void Creations_list_without_delete_and_spawn_through_the_network()
    {
        GameObject player = Village.Build();
        Play.Frames(1);
        // One toy in the save layout: a 12-line header naming MyPlane, then three 15-line parts.
        string toy = "PLANE\nMyPlane\nPLANE_Body\nAirplaneController\n5\nNoTexture\n1\n0\n0\n1\n1\n1\n"
            + "PLANE_Wing\n1\n0\n0\n0\n0\n0\n1\n1\n1\n1\nNoTexture\n0\n1\n0\n"
            + "SHIP_Sail\n0\n1\n0\n0\n0\n0\n1\n1\n1\n1\nNoTexture\n0\n0\n1\n"
            + "_Light\n0\n0\n1\n0\n0\n0\n1\n1\n1\n1\nNoTexture\n1\n1\n1";
        foreach (string name in new[] { "A", "B", "MyPlane" }) // three files of one toy
        {
            File.WriteAllText(Application.dataPath + "/Data/Creations/" + name + ".santoy", toy);
        }
        Play.Press(KeyCode.G);
        // Opening the creations panel raises LEVEL to 1 from this fresh start.
        Assert.Equal(1, PlayerPrefs.GetInt("LEVEL"));
        UI("_CREATIONS/Close").GetComponent<Button>().onClick.Invoke();
        Play.Press(KeyCode.G);
        // The panel is reopened after a frame so that the list holds all three files; in the
        // village no row can be deleted.
        Play.Frames(1);
        Transform list = UI("_CREATIONS/Contentas/Viewport").transform.GetChild(0);
        Assert.Equal(3, list.childCount);
        Assert.All(list.Cast<Transform>(), button => Assert.False(button.FindChild("Delete").GetComponent<Button>().interactable));
        list.GetChild(0).FindChild("Spawn").GetComponent<Button>().onClick.Invoke();
        Play.Frames(2);
        Transform plane = GameObject.Find("MyPlane").transform;
        // Spawning over the network gives the wing a PhotonView with an assigned id, rebuilds the
        // sail as a clone, and takes the root name from the name line inside the file. Because the
        // three files are identical, this holds whichever file the first row is. LEVEL rises to 3
        // after the spawn and to 4 after taking control.
        Assert.NotEqual(0, plane.FindChild("PLANE_Wing").GetComponent<PhotonView>().viewID);
        Assert.True(plane.FindChild("SHIP_Sail(Clone)") && plane.FindChild("_Light"));
        Assert.False(UI("_CREATIONS").activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("LEVEL"));
        Assert.Equal("MyPlane, press <color=cyan>Middle Mouse</color> to control", player.GetComponent<Player_Controller>().UI_ObjectInfo.text);
        Play.Click(2);
        Assert.True(plane.GetComponent<_Functions_Engine>()._IN_ACITON);
        Assert.Equal(4, PlayerPrefs.GetInt("LEVEL"));
    }
}
