// Replaces the GitLabApiClient package (not served by any registry here): only the members that
// GitLabUtil calls, talking to a GitLab server over its real HTTP API.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using GitLabApiClient.Models.Issues.Responses;
using GitLabApiClient.Models.Oauth.Responses;
using GitLabApiClient.Models.Projects.Requests;
using GitLabApiClient.Models.Projects.Responses;
using Newtonsoft.Json;

namespace GitLabApiClient
{
    /// <summary>
    /// GitLab 客户端:以用户名和密码登录,再以取得的访问令牌调用 API v4。
    /// </summary>
    public class GitLabClient
    {
        private readonly string hostUrl;
        private readonly HttpClient http = new HttpClient();

        public GitLabClient(string hostUrl)
        {
            this.hostUrl = hostUrl.TrimEnd('/');
            Projects = new ProjectsClient(this);
            Issues = new IssuesClient(this);
        }

        public ProjectsClient Projects { get; }

        public IssuesClient Issues { get; }

        /// <summary>
        /// 以 OAuth 密码授权登录,保存取得的访问令牌;登录被拒时抛出 GitLabException。
        /// </summary>
        public async Task<AccessTokenResponse> LoginAsync(string username, string password, string scope)
        {
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "password",
                ["username"] = username,
                ["password"] = password,
                ["scope"] = scope,
            });
            var token = await SendAsync<AccessTokenResponse>(new HttpRequestMessage(HttpMethod.Post, hostUrl + "/oauth/token") { Content = form });
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.AccessToken);
            return token;
        }

        internal Task<T> GetAsync<T>(string apiPath) =>
            SendAsync<T>(new HttpRequestMessage(HttpMethod.Get, hostUrl + "/api/v4/" + apiPath));

        private async Task<T> SendAsync<T>(HttpRequestMessage request)
        {
            using (var response = await http.SendAsync(request))
            {
                string body = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                    throw new GitLabException($"{(int)response.StatusCode} {response.ReasonPhrase}: {body}");
                return JsonConvert.DeserializeObject<T>(body);
            }
        }
    }

    public class ProjectsClient
    {
        private readonly GitLabClient client;

        internal ProjectsClient(GitLabClient client) => this.client = client;

        /// <summary>
        /// Unlike the GitLabApiClient package, whose GetAsync takes an options callback and follows
        /// result pages, this stub sends a single request with default query options and returns
        /// only that response.
        /// </summary>
        public Task<IList<Project>> GetAsync() =>
            client.GetAsync<IList<Project>>("projects" + new ProjectQueryOptions().ToQueryString());
    }

    public class IssuesClient
    {
        private readonly GitLabClient client;

        internal IssuesClient(GitLabClient client) => this.client = client;

        public Task<IList<Issue>> GetAsync() => client.GetAsync<IList<Issue>>("issues");
    }

    /// <summary>
    /// GitLab 拒绝请求(登录失败、令牌无效等)时抛出。
    /// </summary>
    public class GitLabException : Exception
    {
        public GitLabException(string message) : base(message) { }
    }
}
