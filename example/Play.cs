// The host's part: a player's input given through the frame loop, as Unity's input system would.
using UnityEngine;

public static class Play
{
    public static void Frames(int count) => Engine.Step(count);

    public static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
        Engine.Step();
    }

    public static void Click(int button = 0)
    {
        Input.SetMouseButton(button, true);
        Engine.Step();
        Input.SetMouseButton(button, false);
        Engine.Step();
    }

    // Points the mouse at an object through the main camera, and lets one frame see it there.
    public static void Aim(Transform target)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(target.position);
        Engine.Step();
        Input.mousePosition = Camera.main.WorldToScreenPoint(target.position);
    }

    public static void ClickOn(Transform target, int button = 0)
    {
        Aim(target);
        Click(button);
    }

    public static void Hold(string axis, float value, int frames)
    {
        Input.SetAxis(axis, value);
        Engine.Step(frames);
        Input.SetAxis(axis, 0);
    }

    // Walks the player with the Horizontal and Vertical axes until it stands over the point.
    public static void WalkTo(Transform player, Vector3 point)
    {
        for (int i = 0; i < 2000; i++)
        {
            Vector3 d = Quaternion.Inverse(player.rotation) * (point - player.position);
            d.y = 0;
            if (d.magnitude < 0.15f)
            {
                break;
            }
            d = d.normalized;
            Input.SetAxis("Horizontal", d.x);
            Input.SetAxis("Vertical", d.z);
            Engine.Step();
        }
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Engine.Step();
    }
}
