// Stand-in for the office sync web service (PriteTraComm) that the handheld loads routes from
// and unloads readings to. It answers the three calls PriteTra makes, on 127.0.0.1 only:
//   GET  /PriteTraComm/XMLLoadFileExist   is there a load file in the folder?
//   GET  /PriteTraComm/XMLLoadFile        the load file, carried as text in the result element
//   POST /PriteTraComm/XMLPostUnLoadFile  an upload, saved as the folder's next numbered file
// Usage: SyncServer.exe <folder> [port]   (port 8731 by default)
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace PriteTra.SyncServer
{
    public static class Program
    {
        public const string LoadFileName = "PriteTraLoad.xml";
        public const string UploadFilePrefix = "PriteTraUpload";

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: SyncServer.exe <folder> [port]");
                Environment.Exit(2);
            }
            int port = args.Length > 1 ? int.Parse(args[1]) : 8731;
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Serving " + args[0] + " on 127.0.0.1:" + port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(args[0], context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex.Message);
                }
            }
        }

        private static void Answer(string folder, HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string body;
            Console.WriteLine(context.Request.HttpMethod + " " + path);
            if (path.EndsWith("/PriteTraComm/XMLLoadFileExist", StringComparison.OrdinalIgnoreCase))
            {
                body = Element("XMLLoadFileExistResponse", Element("XMLLoadFileExistResult",
                    File.Exists(Path.Combine(folder, LoadFileName)) ? "true" : "false"));
            }
            else if (path.EndsWith("/PriteTraComm/XMLLoadFile", StringComparison.OrdinalIgnoreCase)
                     && File.Exists(Path.Combine(folder, LoadFileName)))
            {
                string load = File.ReadAllText(Path.Combine(folder, LoadFileName));
                body = Element("XMLLoadFileResponse", Element("XMLLoadFileResult", SecurityElement.Escape(load)));
            }
            else if (path.EndsWith("/PriteTraComm/XMLPostUnLoadFile", StringComparison.OrdinalIgnoreCase)
                     && context.Request.HttpMethod == "POST")
            {
                string posted;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    posted = reader.ReadToEnd();
                }
                body = Element("XMLPostUnLoadFileResponse", Element("XMLUnLoadFileResult", SaveUpload(folder, posted)));
            }
            else
            {
                context.Response.StatusCode = 404;
                body = "";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static string Element(string name, string content)
        {
            return "<" + name + ">" + content + "</" + name + ">";
        }

        /// <summary>
        /// The handheld sends its upload inside &lt;xmldoc&gt; with every &lt; and &gt; turned
        /// into { and }. Turns them back and, when that is an upload document, saves it as the
        /// next numbered file and answers OK-NN.
        /// </summary>
        public static string SaveUpload(string folder, string posted)
        {
            int start = posted.IndexOf("<xmldoc>", StringComparison.Ordinal);
            int end = posted.LastIndexOf("</xmldoc>", StringComparison.Ordinal);
            if (start < 0 || end < start)
            {
                return "ERROR: no xmldoc";
            }
            string upload = posted.Substring(start + 8, end - start - 8)
                                  .Replace('{', '<').Replace('}', '>').TrimStart('\uFEFF');
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(upload);
            }
            catch (XmlException ex)
            {
                return "ERROR: " + ex.Message;
            }
            if (doc.DocumentElement.Name != "UnloadFile")
            {
                return "ERROR: not an upload document";
            }
            int sequence = Directory.GetFiles(folder, UploadFilePrefix + "*.xml").Length + 1;
            File.WriteAllText(Path.Combine(folder, UploadFilePrefix + sequence.ToString("00") + ".xml"), upload);
            return "OK-" + sequence.ToString("00");
        }
    }
}
