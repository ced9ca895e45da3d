// Stands in for the SMTP mail host FeedbackControlHandler sends feedback through (port 587,
// STARTTLS, AUTH). Accepts any credentials and writes each message's raw DATA to a file in OutDir.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Servers
{
    public class SmtpServer : LoopbackServer
    {
        private int counter;
        private readonly string host;

        public string OutDir { get; }
        public X509Certificate2 Certificate { get; }

        public SmtpServer(int port, string outDir, string certHost = "localhost") : base(port)
        {
            OutDir = outDir;
            host = certHost;
            Certificate = MakeCertificate(certHost);
        }

        // Self-signed server certificate for the host name, made fresh at each start.
        public static X509Certificate2 MakeCertificate(string hostName)
        {
            RSA rsa = RSA.Create(2048);
            var request = new CertificateRequest("CN=" + hostName, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var san = new SubjectAlternativeNameBuilder();
            san.AddDnsName(hostName);
            request.CertificateExtensions.Add(san.Build());
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
            return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        }

        public void WriteCertificatePem(string path)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, Certificate.ExportCertificatePem() + "\n");
        }

        public override void Start()
        {
            Directory.CreateDirectory(OutDir);
            base.Start();
        }

        protected override void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    Stream s = client.GetStream();
                    bool tls = false;
                    Reply(s, "220 " + host + " ESMTP stand-in ready");
                    while (true)
                    {
                        byte[] raw = ReadLine(s);
                        if (raw == null) return;
                        string line = Encoding.ASCII.GetString(raw).TrimEnd('\r', '\n');
                        int space = line.IndexOf(' ');
                        string verb = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant();
                        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
                        switch (verb)
                        {
                            case "EHLO":
                                Reply(s, "250-" + host + "\r\n" + (tls ? "250 AUTH LOGIN" : "250 STARTTLS"));
                                break;
                            case "STARTTLS":
                                Reply(s, "220 Ready to start TLS");
                                var ssl = new SslStream(s);
                                ssl.AuthenticateAsServer(Certificate);
                                s = ssl;
                                tls = true;
                                break;
                            case "AUTH":
                                if (arg.Split(' ').Length < 2) { Reply(s, "334 VXNlcm5hbWU6"); ReadLine(s); }
                                Reply(s, "334 UGFzc3dvcmQ6");
                                ReadLine(s);
                                Reply(s, "235 2.7.0 Authentication successful");
                                break;
                            case "MAIL": case "RCPT":
                                Reply(s, "250 OK");
                                break;
                            case "DATA":
                                Reply(s, "354 End data with <CR><LF>.<CR><LF>");
                                var data = new MemoryStream();
                                while (true)
                                {
                                    byte[] d = ReadLine(s);
                                    if (d == null) return;
                                    string text = Encoding.ASCII.GetString(d);
                                    if (text == ".\r\n" || text == ".\n") break;
                                    int skip = d[0] == (byte)'.' ? 1 : 0;
                                    data.Write(d, skip, d.Length - skip);
                                }
                                int n = Interlocked.Increment(ref counter);
                                File.WriteAllBytes(Path.Combine(OutDir, DateTime.UtcNow.ToString("yyyyMMdd-HHmmss") + "-" + n.ToString("D4") + ".eml"), data.ToArray());
                                Reply(s, "250 OK message accepted");
                                break;
                            case "QUIT":
                                Reply(s, "221 Bye");
                                return;
                            default:
                                Reply(s, "502 Command not implemented");
                                break;
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        // One line, up to and including LF; null at end of stream.
        private static byte[] ReadLine(Stream s)
        {
            var line = new List<byte>();
            while (true)
            {
                int b = s.ReadByte();
                if (b < 0) return line.Count > 0 ? line.ToArray() : null;
                line.Add((byte)b);
                if (b == '\n') return line.ToArray();
            }
        }

        private static void Reply(Stream s, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text + "\r\n");
            s.Write(bytes, 0, bytes.Length);
            s.Flush();
        }
    }
}
