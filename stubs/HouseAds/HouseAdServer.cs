// Stand-in for the house ad server (loadbanneringame.php): a small HTTP server on this machine that serves its configured banners in turn, as the XML the game reads, with their images, and keeps each load, impression and click report it gets.
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using Loopback;

namespace HouseAds
{
    public class HouseAdServer : LoopbackServer
    {
        public class Banner
        {
            public string SpotId, AdId, Link;
            public int ShowTimeout;
            public byte[] Image;
        }

        private readonly List<Banner> banners = new List<Banner>();
        private readonly List<string> requests = new List<string>();
        private int served;

        // The base address the game's houseadslink points at: 127.0.0.1, on a port that is free.
        public string Url { get { return "http://127.0.0.1:" + Port; } }

        public void Add(Banner banner)
        {
            lock (banners) banners.Add(banner);
        }

        // Each request's path and query, in the order they came.
        public string[] Requests
        {
            get { lock (requests) return requests.ToArray(); }
        }

        protected override void Answer(NetworkStream stream)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string[] line = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            string target = line.Length > 1 ? line[1] : "/";
            lock (requests) requests.Add(target);
            string type;
            byte[] body = Body(target, out type);
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }

        // A load gets the next banner (or packed "zero" when there is none), an image path its picture, a report "ok".
        private byte[] Body(string target, out string type)
        {
            type = "text/xml";
            lock (banners)
            {
                if (target.StartsWith("/banner/"))
                {
                    int index;
                    type = "image/png";
                    return int.TryParse(Path.GetFileNameWithoutExtension(target), out index) && index < banners.Count ? banners[index].Image : new byte[0];
                }
                if (!target.Contains("?load=") || banners.Count == 0)
                    return Encoding.UTF8.GetBytes(target.Contains("?load=") ? new XElement("banner", new XElement("packed", "zero")).ToString() : "ok");
                int next = served++ % banners.Count;
                Banner banner = banners[next];
                return Encoding.UTF8.GetBytes(new XElement("banner",
                    new XElement("packed", "banner"),
                    new XElement("image", Url + "/banner/" + next + ".png"),
                    new XElement("spotid", banner.SpotId),
                    new XElement("adid", banner.AdId),
                    new XElement("link", banner.Link),
                    new XElement("showtimeout", banner.ShowTimeout)).ToString());
            }
        }
    }
}
