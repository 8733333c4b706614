// The host's part: starts the game's scenes on the stand-ins and plays a short session.
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "village")
        {
            Village.Run();
        }
        else
        {
            Workshop.Run();
        }
    }
}
