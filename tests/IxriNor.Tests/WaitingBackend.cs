using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IxriNor.Handset;

namespace IxriNor.Tests
{
    /// <summary>
    /// A slow backend of the test's own: it answers a post with an empty 200 only once the phone's
    /// main loop has run other work while the post waits, or after three seconds, and notes
    /// whether the loop was free. Gets are answered at once with an empty list.
    /// </summary>
    public sealed class WaitingBackend : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public WaitingBackend()
        {
            listener.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/api/";
            Task.Run(Serve);
        }

        public string Url { get; }
        public MainLoop Loop { get; set; }
        public bool LoopWasFree { get; private set; } = true;

        async Task Serve()
        {
            while (true)
            {
                using (var client = await listener.AcceptTcpClientAsync())
                using (var stream = client.GetStream())
                {
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    var request = await reader.ReadLineAsync();
                    string line;
                    while (!string.IsNullOrEmpty(line = await reader.ReadLineAsync())) { }
                    var body = "[]";
                    if (request.StartsWith("POST"))
                    {
                        var ran = new ManualResetEventSlim();
                        Loop.Post(_ => ran.Set(), null);
                        LoopWasFree &= ran.Wait(TimeSpan.FromSeconds(3));
                        body = "";
                    }
                    var reply = Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n{body}");
                    await stream.WriteAsync(reply, 0, reply.Length);
                }
            }
        }

        public void Dispose() => listener.Stop();
    }
}
