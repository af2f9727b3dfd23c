// Stand-in for a GitLab server, which these machines lack: an HttpListener on 127.0.0.1 that
// serves the OAuth password grant (/oauth/token) and the project and issue lists
// (/api/v4/projects, /api/v4/issues) from a JSON file of users, projects and issues.
//   usage: GitLabServer PORT DATAFILE
//   file:  {"users":[{"username":"u","password":"p"}],"projects":[{"id":1,"name":"a"}],
//           "issues":[{"id":1,"iid":1,"project_id":1,"title":"t","state":"opened"}]}
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace GitLabServer
{
    public class GitLabServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly JObject data;
        private readonly ConcurrentDictionary<string, string> tokens = new ConcurrentDictionary<string, string>();

        public GitLabServer(int port, string dataFile)
        {
            data = JObject.Parse(File.ReadAllText(dataFile));
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    Serve(context);
                }
            });
        }

        public void Dispose() => listener.Close();

        private void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            string path = request.Url.AbsolutePath.TrimEnd('/');
            if (request.HttpMethod == "POST" && path == "/oauth/token")
            {
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                var form = body.Split('&').Select(t => t.Split(new[] { '=' }, 2))
                    .ToDictionary(t => Decode(t[0]), t => t.Length > 1 ? Decode(t[1]) : "");
                bool known = form.TryGetValue("grant_type", out var grant) && grant == "password"
                    && form.TryGetValue("username", out var name) && form.TryGetValue("password", out var pwd)
                    && data["users"]?.Any(u => (string)u["username"] == name && (string)u["password"] == pwd) == true;
                if (!known)
                {
                    Reply(context, 400, new JObject { ["error"] = "invalid_grant", ["error_description"] = "Invalid username or password." });
                    return;
                }
                string token = Guid.NewGuid().ToString("N");
                tokens[token] = form["username"];
                // The reply carries only access_token, token_type and scope, while GitLab also
                // returns fields such as refresh_token and created_at; tokens here stay valid
                // until the process ends.
                Reply(context, 200, new JObject { ["access_token"] = token, ["token_type"] = "Bearer", ["scope"] = form.TryGetValue("scope", out var scope) ? scope : "" });
                return;
            }
            if (request.HttpMethod == "GET" && (path == "/api/v4/projects" || path == "/api/v4/issues"))
            {
                string auth = request.Headers["Authorization"] ?? "";
                if (!auth.StartsWith("Bearer ") || !tokens.ContainsKey(auth.Substring("Bearer ".Length)))
                {
                    Reply(context, 401, new JObject { ["message"] = "401 Unauthorized" });
                    return;
                }
                // Query parameters such as per_page are ignored, so the whole stored list comes
                // back in one response with no pagination headers, whereas GitLab pages its
                // results (20 per page by default); issues are also not filtered by the token's
                // user, unlike GitLab's default created_by_me scope.
                Reply(context, 200, data[path.Substring("/api/v4/".Length)] ?? new JArray());
                return;
            }
            Reply(context, 404, new JObject { ["message"] = "404 Not Found" });
        }

        private static string Decode(string text) => Uri.UnescapeDataString(text.Replace('+', ' '));

        private static void Reply(HttpListenerContext context, int status, JToken json)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(json.ToString());
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public static void Main(string[] args)
        {
            using (var server = new GitLabServer(int.Parse(args[0]), args[1]))
            {
                server.Start();
                Console.WriteLine($"GitLab stand-in on http://127.0.0.1:{args[0]}/, Ctrl+C stops it");
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
