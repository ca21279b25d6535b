// Replacement of the newsletter web service that newsletterOk posts to: a small HTTP server on
// 127.0.0.1 that takes the posted form and records its "newsletter" address. Clients reach it as
// their HTTP proxy, so the game's own URL stays as it is.
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Servers
{
    public class NewsletterServer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>Each request's target and the address its form carried.</summary>
        public readonly ConcurrentQueue<(string url, string newsletter)> Received = new ConcurrentQueue<(string, string)>();
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
        public Uri Address => new Uri("http://127.0.0.1:" + Port);

        public NewsletterServer()
        {
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); } catch (Exception) { return; }
                _ = Task.Run(() => Answer(client));
            }
        }

        async Task Answer(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var head = new StringBuilder();
                var one = new byte[1];
                while (!head.ToString().EndsWith("\r\n\r\n") && await stream.ReadAsync(one, 0, 1) == 1) head.Append((char)one[0]);
                string[] lines = head.ToString().Split("\r\n");
                int length = 0;
                foreach (var l in lines)
                    if (l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(l.Substring(15).Trim());
                var body = new byte[length];
                for (int read = 0; read < length;) read += await stream.ReadAsync(body, read, length - read);
                string address = null;
                foreach (var pair in Encoding.UTF8.GetString(body).Split('&'))
                {
                    var kv = pair.Split('=', 2);
                    if (kv.Length == 2 && WebUtility.UrlDecode(kv[0]) == "newsletter") address = WebUtility.UrlDecode(kv[1]);
                }
                string target = lines[0].Split(' ').Length > 1 ? lines[0].Split(' ')[1] : "";
                Received.Enqueue((target, address));
                Console.WriteLine("Newsletter service received: " + address);
                string answer = address == null ? "400 Bad Request" : "200 OK";
                string text = address == null ? "no newsletter address" : "subscribed " + address;
                var reply = Encoding.UTF8.GetBytes($"HTTP/1.1 {answer}\r\nContent-Type: text/plain\r\nContent-Length: {Encoding.UTF8.GetByteCount(text)}\r\nConnection: close\r\n\r\n{text}");
                await stream.WriteAsync(reply, 0, reply.Length);
            }
        }

        public void Dispose() => listener.Stop();
    }
}
