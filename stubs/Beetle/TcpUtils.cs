// Stand-in for the outside Beetle TCP library, which no package registry serves. It holds only the
// one member the programs call; FileSync.Lib talks TCP through System.Net.Sockets, so there is no
// Beetle engine to set up and Setup does nothing.
namespace Beetle
{
    public static class TcpUtils
    {
        public static void Setup(string configSection)
        {
        }
    }
}
