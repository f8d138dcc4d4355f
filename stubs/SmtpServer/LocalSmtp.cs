// Stand-in for the mail server that the coach booking site sends through (smtp.gmail.com:587,
// which can't be had here): the SmtpServer package listening on 127.0.0.1 with STARTTLS, as the
// site's client asks for, keeping each message it receives as a file. Its certificate, for
// "localhost", is made at start and written as PEM for the client's side to trust.
// Usage: dotnet LocalSmtp.dll <port> <mail folder> <certificate file to write>
using System;
using System.Buffers;
using System.IO;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using SmtpServer;
using SmtpServer.ComponentModel;
using SmtpServer.Protocol;
using SmtpServer.Storage;

namespace LocalSmtp
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: dotnet LocalSmtp.dll <port> <mail folder> <certificate file to write>");
                return 1;
            }
            Directory.CreateDirectory(args[1]);
            var options = new SmtpServerOptionsBuilder()
                .ServerName("localhost")
                .Endpoint(builder => builder.Endpoint(new IPEndPoint(IPAddress.Loopback, int.Parse(args[0]))).Certificate(MakeCertificate(args[2])).SupportedSslProtocols(SslProtocols.Tls | SslProtocols.Tls12))
                .Build();
            var services = new ServiceProvider();
            services.Add(new FolderStore(args[1]));
            Console.WriteLine("SMTP on 127.0.0.1:" + args[0] + ", messages in " + args[1]);
            new SmtpServer.SmtpServer(options, services).StartAsync(CancellationToken.None).Wait();
            return 0;
        }

        // A self-signed certificate for localhost, with its private key.
        private static X509Certificate2 MakeCertificate(string pemFile)
        {
            var request = new CertificateRequest("CN=localhost", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName("localhost");
            names.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, false));
            X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
            File.WriteAllText(pemFile + ".part", certificate.ExportCertificatePem() + "\n");
            File.Move(pemFile + ".part", pemFile);
            return certificate;
        }

        // Each message as it came, in a file of its own.
        private class FolderStore : MessageStore
        {
            private readonly string folder;
            private int count;

            public FolderStore(string folder)
            {
                this.folder = folder;
            }

            public override async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
            {
                string name = DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + "-" + Interlocked.Increment(ref count) + ".eml";
                await File.WriteAllBytesAsync(Path.Combine(folder, name), buffer.ToArray(), cancellationToken);
                return SmtpResponse.Ok;
            }
        }
    }
}
