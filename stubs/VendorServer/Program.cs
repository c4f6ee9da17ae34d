// Stand-in for the vendor's web server, for machines that can't reach it. Usage: VendorServer <folder> <port>.
// On 127.0.0.1 it serves the folder's files to GET and HEAD, answers GET / with 200 and prints the
// body of each POST to /htrack/click. It computes nothing: the manifest and the package are files
// that the user puts in the folder.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace VendorServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            string folder = args[0];
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[1] + "/");
            listener.Start();
            Console.WriteLine("Serving " + folder + " on http://127.0.0.1:" + args[1] + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                // A client that goes away mid-answer ends that answer alone.
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        Answer(context, folder);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine(e.Message);
                    }
                });
            }
        }

        static void Answer(HttpListenerContext context, string folder)
        {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            string path = request.Url.AbsolutePath;
            try
            {
                if (request.HttpMethod == "POST" && path == "/htrack/click")
                {
                    using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
                        Console.WriteLine(reader.ReadToEnd());
                }
                else if (path != "/")
                {
                    string file = Path.Combine(folder, Uri.UnescapeDataString(path.TrimStart('/')));
                    if (!File.Exists(file))
                    {
                        response.StatusCode = 404;
                        return;
                    }
                    response.ContentLength64 = new FileInfo(file).Length;
                    if (request.HttpMethod == "GET")
                        using (FileStream stream = File.OpenRead(file))
                            stream.CopyTo(response.OutputStream);
                }
            }
            finally
            {
                response.Close();
            }
        }
    }
}
