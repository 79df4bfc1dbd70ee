// Stand-in for the servers that the batch client (src/batch) talks to: sign-in, guid, md5 check
// and save. It is not the real service: it listens on 127.0.0.1 only, keeps the saved records in
// memory, and signs in any non-empty user name.
//   POST /login          {"username": ..., "password": ...}  -> User
//   GET  /guid           a new guid as plain text
//   GET  /md5/{md5}      CheckMd5: Exist is true where a saved record has that source_md5
//   POST /save/{table}   SeekerInter JSON, answered with the same JSON; ?force=true saves a
//                        record whose source_md5 is already stored
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerStub
{
    public class StubServer
    {
        // table name -> saved records
        public Dictionary<string, List<string>> tables = new Dictionary<string, List<string>>();
        private HashSet<string> savedMd5 = new HashSet<string>();
        private HttpListener listener = new HttpListener();

        static void Main(string[] args)
        {
            new StubServer().Start(int.Parse(args[0]));
            Console.WriteLine("listening on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts answering on a background thread, one request at a time.
        /// </summary>
        public void Start(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    Answer(context);
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Answer(HttpListenerContext context)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            var path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            string answer;
            if (path[0] == "login")
                answer = Login(body);
            else if (path[0] == "guid")
                answer = Guid.NewGuid().ToString();
            else if (path[0] == "md5" && path.Length == 2)
                answer = JsonConvert.SerializeObject(new { Exist = savedMd5.Contains(path[1]), Success = true });
            else if (path[0] == "save" && path.Length == 2)
                answer = Save(path[1], body, context.Request.QueryString["force"] == "true");
            else
            {
                context.Response.StatusCode = 404;
                answer = JsonConvert.SerializeObject(new { message = "not found" });
            }
            var bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string Login(string body)
        {
            var name = (string)Parse(body)?["username"];
            if (string.IsNullOrEmpty(name))
                return JsonConvert.SerializeObject(new { success = false, message = "用户名不能为空" });
            return JsonConvert.SerializeObject(new { success = true, shortName = name });
        }

        private string Save(string table, string body, bool force)
        {
            var record = Parse(body);
            if (record == null) return "{}";
            var md5 = (string)Parse((string)record["source_json"])?["source_md5"];
            if (md5 != null && savedMd5.Contains(md5) && !force)
                return JsonConvert.SerializeObject(new { message = "source_md5已存在：" + md5 });
            if (!tables.ContainsKey(table)) tables[table] = new List<string>();
            tables[table].Add(body);
            if (md5 != null) savedMd5.Add(md5);
            return body;
        }

        // A JSON object, or null for anything else.
        private static JObject Parse(string json)
        {
            try
            {
                return json == null ? null : JObject.Parse(json);
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }
    }
}
