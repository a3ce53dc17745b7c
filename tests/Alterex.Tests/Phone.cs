using System;
using System.IO;
using System.Linq;
using Alterex.Droid;
using Android.App;
using Plugin.Connectivity;
using Xunit;

namespace Alterex.Tests
{
    /// <summary>
    /// Boots the app on a fresh device (a new HOME: new database and preferences) and drives it
    /// with the device's commands.
    /// </summary>
    public class Phone
    {
        readonly Device device;

        public Phone()
        {
            Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("alterex-home").FullName);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            CrossConnectivity.Current.Enabled = true;
            device = Device.Boot(typeof(MyApp).Assembly);
        }

        public string Screen => device.Screen();

        /// <summary>
        /// Runs each command and gives the screen after the last.
        /// </summary>
        public string Do(params string[] commands)
        {
            var screen = Screen;
            foreach (var command in commands)
                screen = device.Run(command);
            return screen;
        }

        /// <summary>
        /// The app's own database, as a second connection to its file.
        /// </summary>
        public DatabaseConn Db => new DatabaseConn(DatabaseConn.DatabaseFilePath);

        public static string Line(string screen, string view) => screen.Split('\n').FirstOrDefault(l => l.Trim().Contains(" " + view + " ") || l.Trim().EndsWith(" " + view));

        public static void Shows(string screen, params string[] parts)
        {
            foreach (var part in parts)
                Assert.Contains(part, screen);
        }
    }
}
