// The host's part: the workshop scene built in code (no art), as the Unity scene would hold it.
public static class Workshop
{
    public static void Run()
    {
    }
}
