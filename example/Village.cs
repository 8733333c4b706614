// Placeholder until the village scene lands (helper replaces this file).
public static class Village
{
    public static void Run()
    {
    }
}
