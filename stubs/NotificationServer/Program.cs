// Stand-in for the game studio's notification server, written for this project.
// It answers the two kinds of request that LoadDataFromServer.cs makes:
//   GET /notifications/get_notifications.php?...            -> one leading '\n' + DIR/notifications.json
//   GET /notifications/adv/public/upload/images/<path>      -> bytes of DIR/images/<path>
// The game reaches it as an HTTP proxy, so request targets may be absolute
// (http://any-host/path); only the path is looked at. Binds 127.0.0.1 only.
// Usage: NotificationServer --port P --data DIR

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

static class Program
{
    const string JsonPath = "/notifications/get_notifications.php";
    const string ImagePrefix = "/notifications/adv/public/upload/images/";

    static string dataDir;

    static int Main(string[] args)
    {
        int port = -1;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--port") port = int.Parse(args[++i]);
            else if (args[i] == "--data") dataDir = Path.GetFullPath(args[++i]);
        }
        if (port < 0 || dataDir == null)
        {
            Console.Error.WriteLine("usage: NotificationServer --port P --data DIR");
            return 2;
        }

        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("listening on " + ((IPEndPoint)listener.LocalEndpoint).Port);
        Console.Out.Flush();

        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Handle(client));
        }
    }

    static void Handle(TcpClient client)
    {
        try
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                client.ReceiveTimeout = 10000;
                string requestLine = ReadLine(stream);
                if (string.IsNullOrEmpty(requestLine)) return;
                // Skip headers up to the blank line; any body is ignored.
                string header;
                while (!string.IsNullOrEmpty(header = ReadLine(stream))) { }

                string[] parts = requestLine.Split(' ');
                string method = parts[0];
                string target = parts.Length > 1 ? parts[1] : "/";
                string path = PathOf(target);

                int status = 404;
                string type = "text/plain";
                byte[] body = Encoding.ASCII.GetBytes("not found\n");
                if (method == "GET" || method == "HEAD")
                {
                    if (path == JsonPath)
                    {
                        byte[] json = File.ReadAllBytes(Path.Combine(dataDir, "notifications.json"));
                        int skip = json.Length >= 3 && json[0] == 0xEF && json[1] == 0xBB && json[2] == 0xBF ? 3 : 0;
                        // LoadFileJson does text.Remove(0, 1), so send one throwaway character first.
                        body = new byte[json.Length - skip + 1];
                        body[0] = (byte)'\n';
                        Array.Copy(json, skip, body, 1, json.Length - skip);
                        status = 200;
                        type = "application/json; charset=utf-8";
                    }
                    else if (path.StartsWith(ImagePrefix, StringComparison.Ordinal))
                    {
                        string file = ImageFile(path.Substring(ImagePrefix.Length));
                        if (file != null && File.Exists(file))
                        {
                            body = File.ReadAllBytes(file);
                            status = 200;
                            type = ContentType(file);
                        }
                    }
                }

                string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\n"
                    + "Content-Type: " + type + "\r\n"
                    + "Content-Length: " + body.Length + "\r\n"
                    + "Connection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                if (method != "HEAD") stream.Write(body, 0, body.Length);
                Console.WriteLine(status + " " + method + " " + target);
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("error: " + e.Message);
        }
    }

    // "http://host:80/a/b?q" or "/a/b?q" -> "/a/b"
    static string PathOf(string target)
    {
        int scheme = target.IndexOf("://", StringComparison.Ordinal);
        if (scheme >= 0)
        {
            int slash = target.IndexOf('/', scheme + 3);
            target = slash >= 0 ? target.Substring(slash) : "/";
        }
        int query = target.IndexOfAny(new[] { '?', '#' });
        if (query >= 0) target = target.Substring(0, query);
        return target;
    }

    static string ImageFile(string relative)
    {
        relative = Uri.UnescapeDataString(relative);
        if (relative.Length == 0 || relative.IndexOf('\\') >= 0 || relative.IndexOf('\0') >= 0) return null;
        foreach (string segment in relative.Split('/'))
        {
            if (segment.Length == 0 || segment == "." || segment == "..") return null;
        }
        return Path.Combine(dataDir, "images", relative);
    }

    static string ContentType(string file)
    {
        string ext = Path.GetExtension(file).ToLowerInvariant();
        if (ext == ".png") return "image/png";
        if (ext == ".jpg" || ext == ".jpeg") return "image/jpeg";
        return "application/octet-stream";
    }

    static string ReadLine(Stream stream)
    {
        StringBuilder sb = new StringBuilder();
        int b;
        while ((b = stream.ReadByte()) >= 0 && b != '\n')
        {
            if (b != '\r') sb.Append((char)b);
            if (sb.Length > 8192) throw new IOException("line too long");
        }
        return b < 0 && sb.Length == 0 ? null : sb.ToString();
    }
}
