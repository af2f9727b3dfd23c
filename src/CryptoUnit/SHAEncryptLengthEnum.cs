namespace SolreTor.PublicCommons.CryptoUnit;

/// <summary>
/// 散列加密位数
/// </summary>
public enum SHAEncryptLengthEnum
{
    /// <summary>
    /// 默认 SHA1
    /// </summary>
    SHA,
    /// <summary>
    /// 32位
    /// </summary>
    SHA256,
    /// <summary>
    /// 48位
    /// </summary>
    SHA384,
    /// <summary>
    /// 64位
    /// </summary>
    SHA512
}
