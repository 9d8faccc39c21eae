// The start: plays the host's (Unity's) part and no more.
namespace Launcher
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
