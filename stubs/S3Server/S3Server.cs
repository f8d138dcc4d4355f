// Stand-in for Amazon S3 and the media host in front of its bucket (neither can be had here): an
// HTTP server on 127.0.0.1 that answers an S3 client's object listing (path-style requests,
// ListObjects and ListObjectsV2) from a local folder, whose subfolders are the buckets, and
// serves each file at /<bucket>/<key>, for the S3 client and for plain HTTP alike.
// Usage: S3Server.exe <port> <folder>
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Web;

namespace S3Server
{
    public static class Program
    {
        private static string root;

        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: S3Server.exe <port> <folder>");
                return 1;
            }
            root = Path.GetFullPath(args[1]);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("S3 on 127.0.0.1:" + args[0] + ", buckets in " + root);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private static void Serve(HttpListenerContext context)
        {
            try
            {
                string[] parts = context.Request.Url.AbsolutePath.TrimStart('/').Split(new[] { '/' }, 2);
                string bucket = Uri.UnescapeDataString(parts[0]);
                string key = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : "";
                string folder = Path.Combine(root, bucket);
                if (bucket == "" || bucket.Contains("..") || key.Contains("..") || !Directory.Exists(folder))
                    Reply(context, 404, "application/xml", Error("NoSuchBucket", bucket));
                else if (key == "")
                    Reply(context, 200, "application/xml", List(bucket, folder, context.Request.QueryString));
                else if (File.Exists(Path.Combine(folder, key)))
                    Reply(context, 200, MimeMapping.GetMimeMapping(key), File.ReadAllBytes(Path.Combine(folder, key)));
                else
                    Reply(context, 404, "application/xml", Error("NoSuchKey", key));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Request failed: " + e.Message);
                context.Response.Abort();
            }
        }

        // The bucket's keys under the prefix; with a delimiter, keys that go on past it are
        // rolled up into common prefixes, as S3 does.
        private static byte[] List(string bucket, string folder, System.Collections.Specialized.NameValueCollection query)
        {
            string prefix = query["prefix"] ?? "", delimiter = query["delimiter"] ?? "";
            var files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(file => new FileInfo(file))
                .Select(file => new { Key = file.FullName.Substring(folder.Length + 1).Replace(Path.DirectorySeparatorChar, '/'), File = file })
                .Where(entry => entry.Key.StartsWith(prefix, StringComparison.Ordinal))
                .OrderBy(entry => entry.Key, StringComparer.Ordinal)
                .ToList();
            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<ListBucketResult xmlns=\"http://s3.amazonaws.com/doc/2006-03-01/\">");
            xml.Append(Element("Name", bucket)).Append(Element("Prefix", prefix)).Append(Element("MaxKeys", "1000")).Append(Element("IsTruncated", "false"));
            if (delimiter != "")
                xml.Append(Element("Delimiter", delimiter));
            var prefixes = new System.Collections.Generic.SortedSet<string>(StringComparer.Ordinal);
            int count = 0;
            foreach (var entry in files)
            {
                int cut = delimiter == "" ? -1 : entry.Key.IndexOf(delimiter, prefix.Length, StringComparison.Ordinal);
                if (cut >= 0)
                {
                    prefixes.Add(entry.Key.Substring(0, cut + delimiter.Length));
                    continue;
                }
                count++;
                xml.Append("<Contents>").Append(Element("Key", entry.Key))
                    .Append(Element("LastModified", entry.File.LastWriteTimeUtc.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")))
                    .Append(Element("ETag", "\"" + entry.File.Length + "-" + entry.File.LastWriteTimeUtc.Ticks + "\""))
                    .Append(Element("Size", entry.File.Length.ToString())).Append(Element("StorageClass", "STANDARD")).Append("</Contents>");
            }
            foreach (string common in prefixes)
                xml.Append("<CommonPrefixes>").Append(Element("Prefix", common)).Append("</CommonPrefixes>");
            if (query["list-type"] == "2")
                xml.Append(Element("KeyCount", (count + prefixes.Count).ToString()));
            return Encoding.UTF8.GetBytes(xml.Append("</ListBucketResult>").ToString());
        }

        private static byte[] Error(string code, string resource)
        {
            return Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<Error>" + Element("Code", code) + Element("Resource", resource) + "</Error>");
        }

        private static string Element(string name, string value)
        {
            return "<" + name + ">" + SecurityElement.Escape(value) + "</" + name + ">";
        }

        private static void Reply(HttpListenerContext context, int status, string type, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            if (context.Request.HttpMethod != "HEAD")
                context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
