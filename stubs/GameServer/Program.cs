// The game server's stand-in: `dotnet run --project stubs/GameServer` serves it on 127.0.0.1 at the port of
// GAME_SERVER_URL (default http://127.0.0.1:5080) until Ctrl+C.
using System;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string setting = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            var url = new Uri(string.IsNullOrEmpty(setting) ? "http://127.0.0.1:5080" : setting);
            using (var server = StandInServer.Start(url.Port, Console.WriteLine))
            {
                Console.WriteLine("Game server stand-in listening on " + server.Url + " (Ctrl+C stops it)");
                server.WaitForShutdown();
            }
        }
    }
}
