/*
 * Exposes the internal CryptoGraphics helpers as public string extension methods, so callers write
 * text.ToAesEncrypt(key). Each method passes its receiver and arguments through unchanged, so null
 * handling, key lengths and output formats are those of the CryptoGraphics method it calls. The
 * only logic of its own is the encoding fallback for Base64 and the choice of hash in
 * ToSHA1Encrypt.
 */
using System.Text;

namespace SolreTor.PublicCommons.CryptoUnit;
/// <summary>
/// 加密、解密 字符串拓展
/// </summary>
public static class CryptoStringExtensions
{
    #region MD5

    /// <summary>
    ///          DES加密字符串
    /// </summary>
    /// <param name="str">源字符串</param>
    /// <param name="skey">密钥必须为八位</param>
    /// <returns>加密后的字符串</returns>
    public static string ToMD5Encrypt(this string str,string skey)
    {
        // Produces hyphen-separated hex, and a null or blank receiver yields an empty string.
        return CryptoGraphics.MD5EncryptString(str, skey);

    }

    /// <summary>
    /// 解密DES 字符串
    /// </summary>
    /// <param name="str">要解密的字符串</param>
    /// <param name="skey">密钥必须为八位</param>
    /// <returns>解密后的字符串</returns>
    public static string ToMD5Decrypt(this string str, string skey)
    {
        return CryptoGraphics.MD5DecryptString(str, skey);
    }

    #endregion

    #region DES加密解密

    /// <summary>
    /// Des加密
    /// </summary>
    /// <param name="str">要加密的字符串</param>
    /// <param name="skey">密码</param>
    /// <param name="siv">向量</param>
    public static string ToDESEncrypt(this string str, string skey, string siv)
    {
        // A null receiver still encrypts: StreamWriter writes nothing for null, so the result is
        // one padding-only block of 12 Base64 characters.
        return  CryptoGraphics.DESEncrypt(str, skey, siv);
    }

    /// <summary>
    /// Des解密
    /// </summary>
    /// <param name="str">要解密的字符串</param>
    /// <param name="skey">密码</param>
    /// <param name="siv">向量</param>
    public static string ToDESDecrypt(this string str, string skey, string siv)
    {
        // Returns null when the receiver isn't Base64.
        return CryptoGraphics.DESDecrypt(str, skey, siv);
    }

    #endregion

    #region RSA加密解密

    /// <summary>
    /// 加密方法
    /// </summary>
    /// <param name="str">要加密的字符串</param>
    /// <param name="skey">key容器的名字</param>
    /// <returns>返回加密后的字符串</returns>
    public static string ToRSAEncrypt(this string str, string skey)
    {
        // skey names the key container rather than holding a key, and null selects RSADefulatKey.
        return CryptoGraphics.RSAEncryption(str, skey);
    }

    /// <summary>
    /// RSA解密
    /// </summary>
    /// <param name="str">要解密的字符串</param>
    /// <param name="skey">key容器名称</param>
    public static string ToRSADecrypt(this string str, string skey)
    {
        return CryptoGraphics.RSADecrypt(str, skey);
    }

    #endregion

    #region BASE64

    /// <summary>
    /// Base64 加密 默认UTF8编码
    /// </summary>
    public static string ToBase64Encrypt(this string str, System.Text.Encoding encode = null)
    {
        // A null encode falls back to UTF-8, while a null receiver makes GetBytes throw.
        return CryptoGraphics.Base64Encrypt(str, encode ?? new System.Text.UTF8Encoding());
    }

    /// <summary>
    /// Base64 解密 
    /// </summary>
    public static string ToBase64Decrypt(this string str, System.Text.Encoding encode=null)
    {
        return CryptoGraphics.Base64Decrypt(str, encode??new System.Text.UTF8Encoding());
    }

    #endregion

    #region SHA

    /// <summary>
    /// The enum argument selects SHA-1, SHA-256, SHA-384 or SHA-512, and every branch returns a
    /// Base64 digest.
    /// </summary>
    public static string ToSHA1Encrypt(this string str, SHAEncryptLengthEnum SHA = SHAEncryptLengthEnum.SHA)
    {
        switch (SHA)
        {
            case SHAEncryptLengthEnum.SHA:
                return CryptoGraphics.SHA1Encrypt(str);
            case SHAEncryptLengthEnum.SHA256:
                return CryptoGraphics.SHA256Encrypt(str);
            case SHAEncryptLengthEnum.SHA384:
                return CryptoGraphics.SHA384Encrypt(str);
            case SHAEncryptLengthEnum.SHA512:
                return CryptoGraphics.SHA512Encrypt(str);
            // Only integer values cast outside the enum reach this branch, and they also get
            // SHA-1.
            default:
                return CryptoGraphics.SHA1Encrypt(str);
        }
    }

    #endregion

    #region Aes加密解密

    /// <summary>
    /// Aes加密函数。
    /// </summary>
    /// <param name="str">加密明文/原文</param>
    /// <param name="skey">密钥</param>
    public static string ToAesEncrypt(this string str,string skey)
    {
        // Null or empty text returns null, and the key must be 16, 24 or 32 UTF-8 bytes.
        return CryptoGraphics.AesEncrypt(str, skey);
    }

    /// <summary>
    /// Aes解密函数。
    /// </summary>
    /// <param name="str">解密得原文</param>
    /// <param name="skey">密钥</param>
    public static string ToAesDecrypt(this string str,string skey)
    {
        // Expects the Base64 output of ToAesEncrypt produced with the same key.
        return CryptoGraphics.AesDecrypt(str, skey);
    }

    #endregion

}
