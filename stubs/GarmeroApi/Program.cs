// Stands in for the app's REST server: starts the in-memory store (see ApiServer).
// dotnet run --project stubs/GarmeroApi -- --urls http://127.0.0.1:5080 [--seed FILE]
using System;
using Microsoft.Extensions.Hosting;

namespace GarmeroApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = "http://127.0.0.1:5080";
            string seed = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--urls")
                    url = args[i + 1];
                else if (args[i] == "--seed")
                    seed = args[i + 1];
            }

            var app = ApiServer.Start(url, seed);
            Console.WriteLine("GarmeroApi em " + string.Join(", ", app.Urls));
            app.WaitForShutdown();
        }
    }
}
