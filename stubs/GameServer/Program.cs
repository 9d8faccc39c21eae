// Stand-in for the game server (not rebuilt): the console entry point.
namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
