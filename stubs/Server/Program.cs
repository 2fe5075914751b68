// The backend stand-in run on its own: dotnet run --project stubs/Server -- --urls URL [--data FILE]
using System;
using Microsoft.Extensions.Hosting;

namespace IxriNor.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = BackendServer.Start(args, Console.Error);
            Console.Error.WriteLine("listening on " + string.Join(", ", app.Urls));
            app.WaitForShutdown();
        }
    }
}
