/*
 * Plays the workshop player through simulated input, each test from WorkshopTests.Start: walking,
 * jumping and looking within limits, naming, holding, dropping and throwing bodies, driving a
 * loaded toy by middle click, and the escape menu. P reads the Player_Controller off
 * Workshop.Player on every use. Drive serves the speed test, which runs it twice with only the
 * speed line changed so that the two distances can be compared.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    static Player_Controller P => Workshop.Player.GetComponent<Player_Controller>();

    // The camera's tilt over the player's forward, in degrees (up is positive, past 90 when it tips over).
    static float Tilt(Transform cam, Transform player) =>
        (float)(Math.Atan2(cam.forward.y, cam.forward.x * player.forward.x + cam.forward.z * player.forward.z) * 180 / Math.PI);

    [Fact]
    public void Axes_walk_space_jumps_mouse_turns_and_tilts_within_limits_and_the_cursor_is_free_only_in_panels()
    {
        WorkshopTests.Start();
        Transform player = Workshop.Player.transform, cam = Camera.main.transform;
        var steps = Workshop.Player.GetComponent<AudioSource>();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        Input.SetAxis("Vertical", 1);
        Play.Frames(50);
        // Footsteps play only while walking: the source is on after fifty frames of input and off
        // one frame after the axis returns to 0.
        Assert.True(steps.enabled);
        Assert.Equal(5, player.position.z, 1);
        Assert.Equal(1, player.position.y, 2);
        Input.SetAxis("Vertical", 0);
        Play.Frames(1);
        Assert.False(steps.enabled);

        Play.Press(KeyCode.Space);
        Play.Frames(5);
        Assert.True(player.position.y > 1.3f);
        Play.Frames(60);
        Assert.Equal(1, player.position.y, 2);

        Play.Hold("Mouse X", 9, 1);
        // A Mouse X of 9 held for one frame turns the player a quarter turn, from facing +z to
        // facing +x.
        Assert.Equal(1, player.forward.x, 2);
        Input.SetAxis("Mouse Y", 3);
        // Each frame of upward look is checked, so a single frame past the 80 degree limit fails
        // the test, not only the final angle.
        for (int i = 0; i < 5; i++)
        {
            Play.Frames(1);
            Assert.InRange(Tilt(cam, player), 0, 80.01f);
        }
        Assert.Equal(80, Tilt(cam, player), 1);
        Input.SetAxis("Mouse Y", -3);
        for (int i = 0; i < 10; i++)
        {
            Play.Frames(1);
            Assert.InRange(Tilt(cam, player), -90.01f, 80.01f);
        }
        Input.SetAxis("Mouse Y", 0);

        Play.Press(KeyCode.G);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Workshop.Get<Button>(P._MyCreations, "Close").onClick.Invoke();
        Play.Frames(1);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Workshop.EnterTable(0);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void A_light_body_in_reach_is_named_picked_up_dropped_and_thrown_and_a_heavy_one_is_not()
    {
        WorkshopTests.Start();
        Player_Controller p = P;
        GameObject gift = GameObject.Find("Gift"), anvil = GameObject.Find("Anvil");
        var body = gift.GetComponent<Rigidbody>();
        // A quarter turn the other way faces -x, where the Gift is in reach, so its name is shown.
        Play.Hold("Mouse X", -9, 1);
        Play.Frames(1);
        Assert.True(p.UI_ObjectInfo.enabled);
        Assert.Equal("Gift", p.UI_ObjectInfo.text);

        Input.SetMouseButton(0, true);
        Play.Frames(10);
        Assert.Same(gift, p.KeepingObject_Object);
        Assert.True(body.isKinematic);
        Assert.True(Vector3.Distance(gift.transform.position, p.myHolder.transform.position) < 0.01f);
        // On release the gift leaves the kinematic hold with gravity and collider back and keeps
        // moving toward -x, the way the player faces.
        Input.SetMouseButton(0, false);
        Play.Frames(1);
        Assert.False(p.KeepingObject);
        Assert.False(body.isKinematic);
        Assert.True(body.useGravity && gift.GetComponent<Collider>().enabled && body.velocity.x < 0);

        Input.SetMouseButton(0, true);
        Play.Frames(2);
        Assert.True(p.KeepingObject);
        // Right click while holding throws: a velocity beyond -15 on x is far above a plain drop,
        // and the glove plays Throw.
        Input.SetMouseButton(1, true);
        Play.Frames(1);
        Input.SetMouseButton(0, false);
        Input.SetMouseButton(1, false);
        Assert.False(p.KeepingObject);
        Assert.True(body.velocity.x < -15);
        Assert.Equal("Throw", p.myGlove.GetComponent<Animation>().playing);

        // A Mouse X of 18 is a half turn from -x to +x; the raycast proves the anvil is within 4
        // units ahead, so the failed pickup comes from the body, not the reach.
        Play.Hold("Mouse X", 18, 1);
        Transform cam = Camera.main.transform;
        Assert.True(Physics.Raycast(new Ray(cam.position, cam.forward), out RaycastHit hit, 4) && hit.transform.gameObject == anvil);
        Play.Click();
        Assert.False(p.KeepingObject);
        Assert.False(p.UI_ObjectInfo.enabled);
        Assert.False(anvil.GetComponent<Rigidbody>().isKinematic);
    }

    // Loads a hand-written plane with an air controller at a speed, drives it forward for one second,
    // turns it, ends the drive, and returns how far it went over the ground.
    static float Drive(string speed)
    {
        WorkshopTests.Start();
        Player_Controller p = P;
        string file = Path.Combine(Application.dataPath, "Sled.santoy");
        // Twelve lines: type, name, body prefab, controller, speed, texture and six numbers, a toy
        // header with no parts after it.
        File.WriteAllLines(file, new[] { "PLANE", "Sled", "PLANE_Body", "AirplaneController", speed, "NoTexture", "1", "1", "1", "1", "1", "1" });
        Camera.main.GetComponent<Save_Load_System>()._LOAD_(file);
        Play.Click(2);
        GameObject toy = p.Toy_;
        var engine = toy.GetComponent<_Functions_Engine>();
        Transform controller = p.myHolder.transform.Find("ControllerAir(Clone)");
        Assert.True(p._Controlling_TOY && engine._IN_ACITON);
        // Taking control gives the toy a CAM camera rendering into the player's texture, and the
        // Viewer of the controller model placed in the holder shows that texture.
        Assert.Same(p._CAMERA_RenderTexture, toy.transform.Find("CAM").GetComponent<Camera>().targetTexture);
        Assert.Same(p._CAMERA_RenderTexture, controller.Find("Viewer").GetComponent<Renderer>().material.mainTexture);

        Vector3 start = toy.transform.position;
        Play.Hold("VerticalC", 1, 50);
        Vector3 moved = toy.transform.position - start;
        // The toy's nose is its -up axis; after 45 frames of turn input the new nose must stand at
        // right angles to the old one in the horizontal plane, a dot product of 0.
        Vector3 front = -toy.transform.up;
        Play.Hold("HorizontalC", 1, 45);
        Assert.Equal(0, front.x * -toy.transform.up.x + front.z * -toy.transform.up.z, 2);

        Play.Click(2);
        Assert.False(p._Controlling_TOY || engine._IN_ACITON);
        Assert.Null(toy.transform.Find("CAM"));
        Assert.Equal(0, p.myHolder.transform.childCount);
        moved.y = 0;
        return moved.magnitude;
    }

    [Fact]
    public void Middle_click_drives_a_saved_toy_with_its_controller_further_at_twice_the_speed()
    {
        float slow = Drive("10"), fast = Drive("20");
        Assert.True(slow > 1, "moved " + slow);
        // The factor 1.8 leaves slack below an exact doubling of the distance.
        Assert.True(fast > 1.8f * slow, slow + " then " + fast);
    }

    [Fact]
    public void Escape_opens_the_menu_Resume_closes_it_Back_fades_to_level_1_and_Quit_quits()
    {
        WorkshopTests.Start();
        Player_Controller p = P;
        Play.Press(KeyCode.Escape);
        Assert.True(p.UI_MENU.activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Workshop.Get<Button>(p.UI_MENU, "Panel/Resume").onClick.Invoke();
        Play.Frames(1);
        Assert.False(p.UI_MENU.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        Play.Press(KeyCode.Escape);
        var fade = Camera.main.GetComponent<AutoFadeAlternative>();
        Workshop.Get<Button>(p.UI_MENU, "Panel/Disconnect").onClick.Invoke();
        // Back fades first: after 25 frames the fade is part way and no level has loaded; by 55
        // frames level 1 has loaded.
        Play.Frames(25);
        Assert.InRange(fade.Alpha, 0.3f, 0.7f);
        Assert.Empty(Application.levelsLoaded);
        Play.Frames(30);
        Assert.Equal(new[] { 1 }, Application.levelsLoaded);

        Workshop.Get<Button>(p.UI_MENU, "Panel/QuitToDeskop").onClick.Invoke();
        Assert.True(Application.quit);
    }
}
