// Replaces the GitLabApiClient package (not served by any registry here): the request and response
// models that the replacement client reads and writes.
using Newtonsoft.Json;

namespace GitLabApiClient.Models.Oauth.Responses
{
    public class AccessTokenResponse
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
    }
}

namespace GitLabApiClient.Models.Projects.Requests
{
    /// <summary>
    /// 列出项目时的查询参数;GitLab 默认每页只返回 20 条。
    /// </summary>
    public class ProjectQueryOptions
    {
        public int PerPage { get; set; } = 100;

        internal string ToQueryString() => "?per_page=" + PerPage;
    }
}

namespace GitLabApiClient.Models.Projects.Responses
{
    public class Project
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}

namespace GitLabApiClient.Models.Issues.Responses
{
    public class Issue
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("iid")]
        public int Iid { get; set; }

        [JsonProperty("project_id")]
        public int ProjectId { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }
    }
}
