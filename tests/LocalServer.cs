/*
 * Runs an HttpListener on a loopback port, with one thread that serves requests one after another
 * until the server is disposed. Each request is read in full and its method, Authorization header
 * and body are stored in properties. The handler's status and text are then sent back as UTF-8
 * XML. The properties are set before the reply is sent, so a test can read them once its call
 * returns.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace QBAppLaunchPad.Tests
{
    /// <summary>
    /// An HTTP server on 127.0.0.1 that answers each request with the status and body that its
    /// handler gives, and keeps the last request's method, headers and body for the test.
    /// </summary>
    internal sealed class LocalServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Takes the request and its already-read body, and returns the status code and the
        /// response text.
        /// </summary>
        private readonly Func<HttpListenerRequest, string, Tuple<int, string>> _handler;
        private readonly Thread _thread;

        public LocalServer(Func<HttpListenerRequest, string, Tuple<int, string>> handler)
        {
            _handler = handler;
            // HttpListener prefixes must end in '/', and tests append their paths to Url.
            Url = "http://127.0.0.1:" + FreePort() + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            // A background thread does not keep the test process alive if Dispose is never
            // reached.
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public string Url { get; private set; }
        public string Method { get; private set; }
        public string Authorization { get; private set; }
        public string RequestBody { get; private set; }

        /// <summary>
        /// Binding to port 0 makes the OS pick an unused port; stopping the probe frees that port
        /// for the caller.
        /// </summary>
        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Serve()
        {
            try
            {
                // GetContext blocks until a request arrives, so only one request is handled at a
                // time.
                while (_listener.IsListening)
                {
                    HttpListenerContext context = _listener.GetContext();
                    // The body is read before the handler runs, so the handler gets it as a string
                    // and the properties hold it too.
                    using (StreamReader reader = new StreamReader(context.Request.InputStream))
                    {
                        RequestBody = reader.ReadToEnd();
                    }
                    Method = context.Request.HttpMethod;
                    Authorization = context.Request.Headers["Authorization"];
                    Tuple<int, string> reply = _handler(context.Request, RequestBody);
                    byte[] body = Encoding.UTF8.GetBytes(reply.Item2);
                    context.Response.StatusCode = reply.Item1;
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    // The length is set before writing, so the reply is sent with a fixed length
                    // rather than chunked.
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    // Close sends the reply and ends the exchange, so the client's call can
                    // return.
                    context.Response.Close();
                }
            }
            catch (HttpListenerException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Closing the listener stops it and frees the port. The thread is not joined; it leaves
        /// through the catch blocks in Serve.
        /// </summary>
        public void Dispose()
        {
            _listener.Close();
        }
    }
}
