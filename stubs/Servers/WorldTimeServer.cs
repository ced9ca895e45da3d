// Stands in for the world-time web API (worldtimeapi.org) that TimeManager asks for the unix time:
// GET /api/timezone/<area>/<city>, origin-form or proxy-form, answered from this machine's clock.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace Servers
{
    public class WorldTimeServer : LoopbackServer
    {
        public WorldTimeServer(int port = 0) : base(port) { }

        protected override void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = (reader.ReadLine() ?? "").Split(' ');
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    string target = request.Length > 1 ? request[1] : "";
                    if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase)) target = new Uri(target).PathAndQuery;
                    Match m = Regex.Match(target, @"^/api/timezone/([A-Za-z0-9_+\-]+/[A-Za-z0-9_+\-]+)(\?.*)?$");
                    string status = "404 Not Found", body = "{\"error\": \"unknown location\"}";
                    if (request[0] == "GET" && m.Success)
                    {
                        status = "200 OK";
                        body = "{\"unixtime\": " + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ", \"timezone\": \"" + m.Groups[1].Value + "\"}";
                    }
                    byte[] bytes = Encoding.ASCII.GetBytes(body);
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: "
                        + bytes.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception) { }
            }
        }
    }
}
