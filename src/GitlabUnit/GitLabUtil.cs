/*
 * Connects to a GitLab server through the GitLabApiClient library and reads its projects and
 * issues. GitLabClient logs in with a user name and password for the "api" scope and returns the
 * client. ListProjects and ListIssues are extension methods that then query that client. A login
 * failure is logged as a warning and returned as null, so callers must check for null before using
 * the extension methods.
 */
using SolreTor.PublicCommons.LogUnit;
using GitLabApiClient;
using GitLabApiClient.Models.Issues.Responses;
using GitLabApiClient.Models.Oauth.Responses;
using GitLabApiClient.Models.Projects.Requests;
using GitLabApiClient.Models.Projects.Responses;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SolreTor.PublicCommons.GitlabUnit
{
    public static class GitLabUtil
    {
        /// <summary>
        /// 创建客户端
        /// </summary>
        /// <param name="url"></param>
        /// <param name="name"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static async Task<GitLabClient> GitLabClient(string url, string name, string pwd)
        {
            GitLabClient client = new GitLabClient(url);
            // Only GitLabException is caught here; any other exception from LoginAsync reaches the
            // caller unchanged.
            try
            {
                AccessTokenResponse key = await client.LoginAsync(name, pwd, "api");
                return client;
            }
            catch (GitLabException e)
            {
                // Warn gets true as its first argument, so the failure also goes to the log file
                // with the exception's type, message and stack trace.
                PublicCodeLogFactory.Create().Warn(true, "创建 GitLabClient 事变", e);
                return null;
            }
        }

        /// <summary>
        /// 列出所有项目
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        public static async Task<List<Project>> ListProjects(this GitLabClient client)
        {
            var pr = await client.Projects.GetAsync();
            // A null reply and an empty reply both return null, never an empty list, so callers
            // must test for null rather than Count.
            if (pr == null || pr.Count == 0) return null;
            return pr.ToList();
        }

        /// <summary>
        /// 列出所有问题
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        public static async Task<List<Issue>> ListIssues(this GitLabClient client) { 
           var pr= await client.Issues.GetAsync();
            if (pr == null || pr.Count==0) return null;
            return pr.ToList();
        }

    }
}
