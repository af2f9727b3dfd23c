/*
 * Runs the GitLabUtil client against a local GitLabServer that serves users, projects and issues
 * from a JSON file, and checks login, project listing and issue listing. Start gets a free
 * loopback port by opening and closing a TcpListener on port 0, writes the JSON into a fresh
 * directory and starts the server on that port. Each fact disposes the server when it finishes.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SolreTor.PublicCommons.GitlabUnit;
using Xunit;

namespace SolreTor.PublicCommons.Tests;

public class GitLabTests
{
    private const string Data = @"{
        ""users"": [ { ""username"": ""ann"", ""password"": ""pw"" } ],
        ""projects"": [ { ""id"": 7, ""name"": ""tools"" }, { ""id"": 8, ""name"": ""docs"" } ],
        ""issues"": [ { ""id"": 70, ""iid"": 1, ""project_id"": 7, ""title"": ""Crash"", ""state"": ""opened"" } ]
    }";

    private static (GitLabServer.GitLabServer server, string url) Start(string data)
    {
        // Port 0 lets the OS choose an unused port, which is read back before the listener is
        // released.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var file = Path.Combine(TestFiles.NewDir(), "gitlab.json");
        File.WriteAllText(file, data);
        var server = new GitLabServer.GitLabServer(port, file);
        server.Start();
        return (server, $"http://127.0.0.1:{port}");
    }

    [Fact]
    public void LogsIn_AndListsProjectsAndIssues()
    {
        var (server, url) = Start(Data);
        using (server)
        {
            // .Result blocks until the asynchronous login finishes.
            var client = GitLabUtil.GitLabClient(url, "ann", "pw").Result;

            Assert.NotNull(client);
            Assert.Equal(new[] { "7:tools", "8:docs" }, client.ListProjects().Result.Select(p => $"{p.Id}:{p.Name}"));
            var issue = Assert.Single(client.ListIssues().Result);
            Assert.Equal((70, 1, 7, "Crash", "opened"), (issue.Id, issue.Iid, issue.ProjectId, issue.Title, issue.State));
        }
    }

    [Fact]
    public void RefusedLogin_GivesNull_AndEmptyProjectList_GivesNull()
    {
        // Removing both project objects leaves an empty projects array.
        var (server, url) = Start(Data.Replace(@"{ ""id"": 7, ""name"": ""tools"" }, { ""id"": 8, ""name"": ""docs"" }", ""));
        using (server)
        {
            // A wrong password gives a null client instead of an exception.
            Assert.Null(GitLabUtil.GitLabClient(url, "ann", "wrong").Result);
            // An empty project list comes back as null, not as an empty collection.
            Assert.Null(GitLabUtil.GitLabClient(url, "ann", "pw").Result.ListProjects().Result);
        }
    }
}
