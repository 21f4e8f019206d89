// Starts the stand-in web leaderboard server: dotnet run --project stubs/Dreamlo -- [--port N]
using System;

static class Program
{
    static void Main(string[] args)
    {
        int port = 8090;
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
        }
        Console.WriteLine("web leaderboard stand-in on http://127.0.0.1:" + port);
        DreamloServer.build(port).Run();
    }
}
