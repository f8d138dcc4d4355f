// Stand-in for the mail server that the coach booking site sends through (smtp.gmail.com:587,
// which can't be had here): an SMTP server on 127.0.0.1 that offers STARTTLS, as the site's
// client asks for, and keeps each message it receives as a file. Its certificate, for
// "localhost", is made at start and written as PEM for the client's side to trust.
// Usage: SmtpServer.exe <port> <mail folder> <certificate file to write>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Mono.Security.X509;
using Mono.Security.X509.Extensions;

namespace SmtpServer
{
    public static class Program
    {
        private static string folder;
        private static X509Certificate2 certificate;
        private static int count;

        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: SmtpServer.exe <port> <mail folder> <certificate file to write>");
                return 1;
            }
            folder = args[1];
            Directory.CreateDirectory(folder);
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            certificate = MakeCertificate(args[2]);
            Console.WriteLine("SMTP on 127.0.0.1:" + args[0] + ", messages in " + folder);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() =>
                {
                    try
                    {
                        Serve(client);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("Connection dropped: " + e.Message);
                    }
                }) { IsBackground = true }.Start();
            }
        }

        // A self-signed certificate for localhost, with its private key.
        private static X509Certificate2 MakeCertificate(string pemFile)
        {
            var key = new RSACryptoServiceProvider(2048);
            var builder = new X509CertificateBuilder(3);
            builder.SerialNumber = BitConverter.GetBytes(DateTime.UtcNow.Ticks);
            builder.IssuerName = builder.SubjectName = "CN=localhost";
            builder.NotBefore = DateTime.UtcNow.AddDays(-1);
            builder.NotAfter = DateTime.UtcNow.AddYears(1);
            builder.SubjectPublicKey = key;
            builder.Extensions.Add(new BasicConstraintsExtension { CertificateAuthority = true });
            builder.Extensions.Add(new SubjectAltNameExtension(null, new[] { "localhost" }, new[] { "127.0.0.1" }, null));
            byte[] raw = builder.Sign(key);
            File.WriteAllText(pemFile + ".part", "-----BEGIN CERTIFICATE-----\n"
                + Convert.ToBase64String(raw, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n");
            File.Move(pemFile + ".part", pemFile);
            var pkcs12 = new PKCS12 { Password = "" };
            pkcs12.AddCertificate(new Mono.Security.X509.X509Certificate(raw));
            pkcs12.AddPkcs8ShroudedKeyBag(key);
            return new X509Certificate2(pkcs12.GetBytes(), "");
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            {
                Stream stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                bool secure = false;
                var recipients = new List<string>();
                writer.WriteLine("220 localhost ESMTP stand-in");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string command = line.Length < 4 ? line.ToUpperInvariant() : line.Substring(0, 4).ToUpperInvariant();
                    if (command == "EHLO")
                    {
                        writer.WriteLine("250-localhost");
                        writer.WriteLine(secure ? "250 8BITMIME" : "250 STARTTLS");
                    }
                    else if (command == "HELO" || command == "MAIL" || command == "NOOP")
                        writer.WriteLine("250 OK");
                    else if (command == "RSET")
                    {
                        recipients.Clear();
                        writer.WriteLine("250 OK");
                    }
                    else if (command == "RCPT")
                    {
                        recipients.Add(line.Substring(line.IndexOf(':') + 1).Trim().Trim('<', '>'));
                        writer.WriteLine("250 OK");
                    }
                    else if (line.ToUpperInvariant() == "STARTTLS" && !secure)
                    {
                        writer.WriteLine("220 Ready to start TLS");
                        var tls = new SslStream(stream);
                        tls.AuthenticateAsServer(certificate, false, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, false);
                        stream = tls;
                        reader = new StreamReader(stream, Encoding.ASCII);
                        writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                        secure = true;
                    }
                    else if (command == "DATA")
                    {
                        writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                        var message = new StringBuilder();
                        message.Append("X-Recipients: ").Append(string.Join(", ", recipients)).Append("\r\n");
                        while ((line = reader.ReadLine()) != null && line != ".")
                            message.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                        string name = DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + "-" + Interlocked.Increment(ref count) + ".eml";
                        File.WriteAllText(Path.Combine(folder, name), message.ToString());
                        recipients.Clear();
                        writer.WriteLine("250 OK: kept as " + name);
                    }
                    else if (command == "QUIT")
                    {
                        writer.WriteLine("221 Bye");
                        return;
                    }
                    else
                        writer.WriteLine("502 Command not implemented");
                }
            }
        }
    }
}
