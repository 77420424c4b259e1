// Stand-in for the remote properties server that BxServerStandalone reads (the fixed address in its _url).
// Serves a plain properties file on 127.0.0.1 only: every GET answers with the file's entries as one line of
// '#'-separated fields, "setprop#KEY#VALUE#setstringprop#KEY#VALUE#...", as ParseHTTPResult splits it. The file is
// read again on each request.
//
// Usage: RemoteConfigServer [--port N] [--file PATH]   (defaults: port 8642, properties.txt beside the program)
// File lines: "setprop.KEY=VALUE" (an int property), "setstringprop.KEY=VALUE" (a string property),
// "should_consent_gdpr=VALUE"; blank lines and lines starting with '#' are skipped. Values may not hold '#'.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

static class Program
{
    static int Main(string[] args)
    {
        int port = 8642;
        string file = Path.Combine(AppContext.BaseDirectory, "properties.txt");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--file") file = Path.GetFullPath(args[i + 1]);
            else { Console.Error.WriteLine("usage: RemoteConfigServer [--port N] [--file PATH]"); return 2; }
        }

        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("Remote config server on http://127.0.0.1:" + port + "/ serving " + file);

        while (true)
        {
            var context = listener.GetContext();
            Console.WriteLine(context.Request.HttpMethod + " " + context.Request.RawUrl);
            byte[] body = Encoding.UTF8.GetBytes(Render(file));
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    // "setprop.KEY=VALUE" becomes "setprop#KEY#VALUE"; "should_consent_gdpr=VALUE" becomes "should_consent_gdpr#VALUE".
    static string Render(string file)
    {
        var fields = new List<string>();
        foreach (var raw in File.ReadAllLines(file))
        {
            string line = raw.Trim();
            int eq = line.IndexOf('=');
            if (line.Length == 0 || line.StartsWith("#") || eq < 0) continue;
            string name = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
            int dot = name.IndexOf('.');
            if (dot > 0)
            {
                fields.Add(name.Substring(0, dot));
                fields.Add(name.Substring(dot + 1));
            }
            else fields.Add(name);
            fields.Add(value);
        }
        return string.Join("#", fields);
    }
}
