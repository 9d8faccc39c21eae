// Part of the pay-server and sign-in platform stand-ins (not rebuilt): an HTTP listener on a free loopback port.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    /// <summary>An HTTP server on a free loopback port; each request goes to Handle on the listener's thread.</summary>
    public abstract class LoopbackHttp
    {
        private HttpListener mListener;

        /// <summary>The base address (http://127.0.0.1:N) once started.</summary>
        public string Url { get; private set; }

        /// <summary>Starts on a free loopback port and returns the base address (http://127.0.0.1:N).</summary>
        public string Start()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            mListener = new HttpListener();
            mListener.Prefixes.Add(Url + "/");
            mListener.Start();
            Thread t = new Thread(Serve);
            t.IsBackground = true;
            t.Name = GetType().Name;
            t.Start();
            return Url;
        }

        public void Stop()
        {
            if (mListener != null)
            {
                mListener.Close();
                mListener = null;
            }
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = mListener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Handle(ctx);
            }
        }

        protected abstract void Handle(HttpListenerContext ctx);

        /// <summary>Answers the request with a JSON body.</summary>
        protected static void Reply(HttpListenerContext ctx, int status, string json)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }
}
