// Replacement of the SMTP server that MailSend sends through: SMTP on 127.0.0.1 built on the
// SmtpServer package, STARTTLS with a self-signed certificate made at start, any login accepted,
// each message recorded.
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.ComponentModel;
using SmtpServer.Mail;
using SmtpServer.Protocol;
using SmtpServer.Storage;

namespace Servers
{
    public class MailServer : IDisposable
    {
        public class Mail { public string From, Subject, Body; public string[] To; }

        public readonly ConcurrentQueue<Mail> Received = new ConcurrentQueue<Mail>();
        public readonly X509Certificate2 Certificate;
        public readonly int Port;
        readonly CancellationTokenSource stop = new CancellationTokenSource();

        public MailServer()
        {
            using (var rsa = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                using var made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
                Certificate = X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
            }
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var options = new SmtpServerOptionsBuilder()
                .ServerName("localhost")
                .Endpoint(e => e.Endpoint(new IPEndPoint(IPAddress.Loopback, Port)).Certificate(Certificate))
                .Build();
            var services = new ServiceProvider();
            services.Add(new Store { Server = this });
            services.Add(new DelegatingUserAuthenticator((user, password) => true));
            var server = new SmtpServer.SmtpServer(options, services);
            server.StartAsync(stop.Token);
        }

        /// <summary>The package's message store; apart from the server, so that whatever it does with the
        /// store after a message leaves the server running.</summary>
        class Store : MessageStore
        {
            public MailServer Server;

            public override Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken) =>
                Task.FromResult(Server.Save(transaction, buffer));
        }

        SmtpResponse Save(IMessageTransaction transaction, ReadOnlySequence<byte> buffer)
        {
            string text = Encoding.UTF8.GetString(buffer.ToArray());
            int split = text.IndexOf("\r\n\r\n");
            string head = split < 0 ? text : text.Substring(0, split);
            string subject = head.Split("\r\n").FirstOrDefault(l => l.StartsWith("Subject:", StringComparison.OrdinalIgnoreCase))?.Substring(8).Trim();
            var mail = new Mail
            {
                From = transaction.From.AsAddress(),
                To = transaction.To.Select(t => t.AsAddress()).ToArray(),
                Subject = subject,
                Body = split < 0 ? "" : text.Substring(split + 4).TrimEnd(),
            };
            Received.Enqueue(mail);
            Console.WriteLine("Mail server received: to " + string.Join(", ", mail.To) + ", subject " + mail.Subject);
            return SmtpResponse.Ok;
        }

        public void Dispose() => stop.Cancel();
    }
}
