using System.Text.RegularExpressions;
using SolreTor.PublicCommons.CryptoUnit;
using Xunit;

namespace SolreTor.PublicCommons.Tests;

public class CryptoTests
{
    [Fact]
    public void Des_HexText_RoundTrips_AndBlankGivesEmpty()
    {
        var cipher = "价格 42".ToMD5Encrypt("12345678");
        Assert.Matches(new Regex("^[0-9A-F]{2}(-[0-9A-F]{2})+$"), cipher);
        Assert.Equal("价格 42", cipher.ToMD5Decrypt("12345678"));
        Assert.Equal(string.Empty, " ".ToMD5Encrypt("12345678"));
    }

    [Fact]
    public void DesWithIv_Base64_RoundTrips_AndBadBase64GivesNull()
    {
        var cipher = "hello".ToDESEncrypt("abcdefgh", "hgfedcba");
        Assert.NotEqual(cipher, "hello".ToDESEncrypt("abcdefgh", "12345678"));
        Assert.Equal("hello", cipher.ToDESDecrypt("abcdefgh", "hgfedcba"));
        Assert.Null("not base64!".ToDESDecrypt("abcdefgh", "hgfedcba"));
    }

#if NETFRAMEWORK
    [Fact]
    public void Rsa_NamedKeyContainer_RoundTrips()
    {
        var cipher = "secret".ToRSAEncrypt("SolreTor-test-key");
        Assert.NotEqual("secret", cipher);
        Assert.Equal("secret", cipher.ToRSADecrypt("SolreTor-test-key"));
    }
#endif

    [Fact]
    public void Base64_RoundTrips()
    {
        Assert.Equal("5L2g5aW9", "你好".ToBase64Encrypt());
        Assert.Equal("你好", "5L2g5aW9".ToBase64Decrypt());
    }

    [Fact]
    public void Sha_DigestsAsBase64()
    {
        Assert.Equal("qZk+NkcGgWq6PiVxeFDCbJzQ2J0=", "abc".ToSHA1Encrypt());
        Assert.Equal("ungWv48Bz+pBQUDeXa4iI7ADYaOWF3qctBD/YfIAFa0=", "abc".ToSHA1Encrypt(SHAEncryptLengthEnum.SHA256));
        Assert.Equal("ywB1P0WjXou1oD1pmsZQBycsMqsO3tFjGotgWkP/W+2AhgcroefMI1i67KE0yCWn", "abc".ToSHA1Encrypt(SHAEncryptLengthEnum.SHA384));
        Assert.Equal("3a81oZNherrMQXNJriBBMRLm+k6JqX6iCp7u5ktV05ohkpkqJ0/BqDa6PCOj/uu9RU1EI2Q86A4qmslPpUyknw==", "abc".ToSHA1Encrypt(SHAEncryptLengthEnum.SHA512));
    }

    [Fact]
    public void AesEcb_RoundTrips_AndEmptyGivesNull()
    {
        var cipher = "数据".ToAesEncrypt("0123456789abcdef");
        Assert.Equal(24, cipher.Length);
        Assert.Equal("数据", cipher.ToAesDecrypt("0123456789abcdef"));
        Assert.Null("".ToAesEncrypt("0123456789abcdef"));
    }
}
