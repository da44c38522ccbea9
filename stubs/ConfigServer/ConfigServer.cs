// Stand-in for the maker's remote configuration service: a small HTTP server on this machine that answers
// every GET with configuration.json (beside this file, under the project root).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace ConfigServerStandIn
{
    public static class ConfigServer
    {
        private static readonly object gate = new object();
        private static HttpListener listener;
        private static string url;

        // Starts the server on 127.0.0.1 at a free port (once per process), sets DeviceSettings.ConfigServerUrl
        // and returns the base URL.
        public static string Start()
        {
            lock (gate)
            {
                if (listener != null)
                    return url;
                for (int attempt = 0; ; attempt++)
                {
                    string candidate = "http://127.0.0.1:" + FreePort() + "/";
                    HttpListener l = new HttpListener();
                    l.Prefixes.Add(candidate);
                    try
                    {
                        l.Start();
                    }
                    catch (HttpListenerException)
                    {
                        l.Close();
                        if (attempt < 5)
                            continue; // the port was taken in between
                        throw;
                    }
                    listener = l;
                    url = candidate;
                    break;
                }
                Thread thread = new Thread(Serve);
                thread.IsBackground = true;
                thread.Name = "ConfigServer";
                thread.Start(listener);
                DeviceSettings.ConfigServerUrl = url;
                return url;
            }
        }

        public static void Stop()
        {
            lock (gate)
            {
                if (listener == null)
                    return;
                listener.Close();
                listener = null;
                url = null;
                DeviceSettings.ConfigServerUrl = null;
            }
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static void Serve(object state)
        {
            HttpListener l = (HttpListener)state;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = l.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine("[config-server] " + e.Message);
                    context.Response.Abort();
                }
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            byte[] body;
            if (context.Request.HttpMethod != "GET")
            {
                response.StatusCode = 405;
                body = new byte[0];
            }
            else
            {
                string file = Path.Combine(DeviceSettings.ProjectRoot, "stubs", "ConfigServer", "configuration.json");
                body = Encoding.UTF8.GetBytes(File.ReadAllText(file));
                response.StatusCode = 200;
                response.ContentType = "application/json";
            }
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
