// Stand-in for Xam.Plugin.Connectivity, which NuGet does not serve here: IsConnected follows the
// machine's network interfaces, and Enabled is the switch that the device (or a test) turns off.
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }

    public class Connectivity
    {
        public bool Enabled { get; set; } = true;

        public bool IsConnected => Enabled && NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up);
    }
}
