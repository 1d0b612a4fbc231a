// The start: the host's part of the game (scenes, prefabs, settings), running the stand-in player from Splash.
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
