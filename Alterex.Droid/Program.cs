using System;
using Android.App;

namespace Alterex.Droid
{
    /// <summary>
    /// The host's part: points the app at the server named by ALTEREX_HOST, then boots it on the
    /// device and hands the device the console.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var host = Environment.GetEnvironmentVariable("ALTEREX_HOST");
            if (!string.IsNullOrEmpty(host))
            {
                API.HOST = host;
                API.BaseUrl = host + "/api/";
                GoogleAPI.Host = host;
            }
            Device.Boot(typeof(MyApp).Assembly).Loop(Console.In, Console.Out);
        }
    }
}
