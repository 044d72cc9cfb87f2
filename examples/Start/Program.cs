// The device's part: boots the app on the Android stand-in, prints the screen, then reads one command
// a line (type ID TEXT, click ID, check ID, select ID N, item ID N, menu ID, back, screen, quit,
// push KEY=VALUE … for a push message, notification N to open one, file PATH to pick that file in an
// open system file picker, finger / finger other to touch the fingerprint reader with the enrolled
// finger or another) and prints the screen again after each.
// dotnet run --project examples/Start -- --server http://127.0.0.1:5080 [--grant] [--location LAT,LON] [--fingerprint]
using System;
using System.Globalization;
using System.Net.Http;
using Android.Host;
using Garmero.Core;

namespace Garmero.Start
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int at = Array.IndexOf(args, "--server");
            string server = at >= 0 && at + 1 < args.Length ? args[at + 1] : Environment.GetEnvironmentVariable(Connection.SERVER_URL_VARIABLE);
            Connect(server);
            // --grant: the user allows the permissions the app asks for (phone state at the first log-in).
            Device.GrantPermissions = Array.IndexOf(args, "--grant") >= 0;
            // --location LAT,LON: where the device is, as an emulator's location setting (without it the device has no location).
            at = Array.IndexOf(args, "--location");
            if (at >= 0 && at + 1 < args.Length)
            {
                var place = args[at + 1].Split(',');
                Device.Location = (double.Parse(place[0], CultureInfo.InvariantCulture), double.Parse(place[1], CultureInfo.InvariantCulture));
            }
            // --fingerprint: the device has a fingerprint reader with one enrolled finger and a screen lock set.
            Device.Fingerprint = Array.IndexOf(args, "--fingerprint") >= 0;

            Device.Boot(typeof(Garmero.Droid.GarmeroAndroid));
            Print();
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    if (!Device.Execute(line))
                    {
                        Console.WriteLine("? " + line);
                        continue;
                    }
                }
                catch (HostException ex)
                {
                    Console.WriteLine("! " + ex.Message);
                }
                Print();
            }
        }

        /// <summary>
        /// Points the app at the server and takes that server's password and token-app keys, unless set already.
        /// </summary>
        public static void Connect(string server)
        {
            DebugSettings.CustomDebugUrl = server;
            if (string.IsNullOrEmpty(DebugSettings.CustomPasswordPublicKey) && !string.IsNullOrEmpty(server))
            {
                using (var client = new HttpClient())
                {
                    DebugSettings.CustomPasswordPublicKey = client.GetStringAsync(server.TrimEnd('/') + "/passwordPublicKey").Result;
                }
            }
            if (string.IsNullOrEmpty(DebugSettings.CustomTokenAppSecretKeyPrivateKey) && !string.IsNullOrEmpty(server))
            {
                using (var client = new HttpClient())
                {
                    DebugSettings.CustomTokenAppSecretKeyPrivateKey = client.GetStringAsync(server.TrimEnd('/') + "/tokenAppPrivateKey").Result;
                }
            }
        }

        private static void Print()
        {
            foreach (var error in Device.TakeErrors())
            {
                Console.WriteLine("! " + error.GetType().Name + ": " + error.Message);
            }
            Console.WriteLine(Device.Screen());
        }
    }
}
