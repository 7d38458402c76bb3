// Stands in for the remote ad percentage server that RemoteAdVisibleChecker asks: listens on
// 127.0.0.1 and answers /rapc.php?name=&version=&type= with the percentage that its table file
// gives for that app, version and type (0 for one it lacks). The game reaches it through
// http_proxy, so requests may carry the absolute address of the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

public static class RemoteAdServer
{
    public static int Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        string table = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "percentages.tsv");
        var listener = Start(port, table);
        Console.WriteLine("remote ad server on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/ with " + table);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    /// <summary>Starts answering on a background thread; port 0 takes a free one.</summary>
    public static TcpListener Start(int port, string tablePath)
    {
        var table = File.ReadAllLines(tablePath).Where(l => l.Length > 0 && !l.StartsWith("#"))
            .Select(l => l.Split('\t')).ToDictionary(f => (f[0], f[1], f[2]), f => f[3]);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    using (var client = listener.AcceptTcpClient())
                    {
                        Answer(client.GetStream(), table);
                    }
                }
            }
            catch (SocketException)
            {
                // stopped
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(Stream stream, Dictionary<(string, string, string), string> table)
    {
        var reader = new StreamReader(stream, Encoding.ASCII);
        var requestLine = reader.ReadLine() ?? string.Empty;
        while (!string.IsNullOrEmpty(reader.ReadLine())) { }

        var target = requestLine.Split(' ').Skip(1).FirstOrDefault() ?? "/";
        var uri = new Uri(new Uri("http://127.0.0.1/"), target);
        string status = "404 Not Found", body = string.Empty;
        if (uri.AbsolutePath == "/rapc.php")
        {
            var query = HttpUtility.ParseQueryString(uri.Query);
            status = "200 OK";
            body = table.TryGetValue((query["name"], query["version"], query["type"]), out var percentage) ? percentage : "0";
        }
        Console.WriteLine(requestLine + " -> " + status + " " + body);
        var response = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length
            + "\r\nConnection: close\r\n\r\n" + body);
        stream.Write(response, 0, response.Length);
    }
}
