using SolreTor.PublicCommons.CryptoUnit;
using Xunit;

namespace SolreTor.PublicCommons.Tests;

public class CryptoTests
{
    [Fact]
    public void Base64_RoundTrips()
    {
        Assert.Equal("5L2g5aW9", "你好".ToBase64Encrypt());
        Assert.Equal("你好", "5L2g5aW9".ToBase64Decrypt());
    }
}
