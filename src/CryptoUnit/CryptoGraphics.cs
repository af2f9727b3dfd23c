/*
 * Wraps the platform's System.Security.Cryptography providers in static string-in, string-out
 * helpers for DES, AES, RSA through a named key container, Base64 and the SHA family. Every method
 * creates its own provider on each call, so no state is shared between calls except the
 * RSADefulatKey constant, the fallback container name. The MD5-named pair outputs hyphenated hex
 * and all other methods output Base64. Each decrypt method accepts only the format and key its
 * matching encrypt method produced.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;


namespace SolreTor.PublicCommons.CryptoUnit;

/// <summary>
/// 加密解密系列方法
/// </summary>
internal class CryptoGraphics
{
    //和App中密钥保持一致，用于加解密
    public const string RSADefulatKey = "20230425082657-deskey";

    #region MD5

    /// <summary>
    ///          DES加密字符串
    /// </summary>
    /// <param name="sInputString">源字符串</param>
    /// <param name="sKey">密钥必须为八位</param>
    /// <returns>加密后的字符串</returns>
    public static string MD5EncryptString(string sInputString, string sKey)
    {
        // Null, empty or whitespace-only input returns an empty string instead of ciphertext.
        if (string.IsNullOrWhiteSpace(sInputString))
            return string.Empty;

        byte[] data = Encoding.UTF8.GetBytes(sInputString);
        DESCryptoServiceProvider desCSP = new DESCryptoServiceProvider();

        // The same ASCII bytes of sKey become both key and IV, and DES takes only an 8-byte key,
        // so a key of any other length makes this assignment throw.
        desCSP.Key = Encoding.ASCII.GetBytes(sKey);
        desCSP.IV = Encoding.ASCII.GetBytes(sKey);

        ICryptoTransform desEncrypt = desCSP.CreateEncryptor();

        // The provider's default CBC mode with PKCS7 padding rounds up to whole 8-byte blocks: a
        // 5-byte input gives 8 bytes, and an 8-byte input gives 16.
        byte[] result = desEncrypt.TransformFinalBlock(data, 0, data.Length);
        // BitConverter.ToString writes uppercase hex pairs joined by hyphens, so 8 bytes become 23
        // characters (16 digits and 7 hyphens), the form MD5DecryptString parses.
        return BitConverter.ToString(result);
    }

    /// <summary>
    /// 解密DES 字符串
    /// </summary>
    /// <param name="sInputString">要解密的字符串</param>
    /// <param name="sKey">密钥必须为八位</param>
    /// <returns>解密后的字符串</returns>
    public static string MD5DecryptString(string sInputString, string sKey)
    {
        if (string.IsNullOrWhiteSpace(sInputString))
            return string.Empty;
        // Reverses MD5EncryptString's format: each hyphen-separated pair becomes one byte.
        string[] sInput = sInputString.Split("-".ToCharArray());
        byte[] data = new byte[sInput.Length];
        for (int i = 0; i < sInput.Length; i++)
        {
            // A pair that isn't valid hex throws FormatException, and nothing here catches it.
            data[i] = byte.Parse(sInput[i], System.Globalization.NumberStyles.HexNumber);
        }

        DESCryptoServiceProvider desCSP = new DESCryptoServiceProvider();
        desCSP.Key = Encoding.ASCII.GetBytes(sKey);
        desCSP.IV = Encoding.ASCII.GetBytes(sKey);

        ICryptoTransform desDecrypt = desCSP.CreateDecryptor();
        // Key and IV must match the encrypting call, and a wrong key normally fails the padding
        // check and throws.
        byte[] result = desDecrypt.TransformFinalBlock(data, 0, data.Length);
        return Encoding.UTF8.GetString(result);
    }

    #endregion

    #region DES
    /// <summary>
    /// DES加密
    /// </summary>
    /// <param name="data">被加密的明文</param>
    /// <param name="key">密钥</param>
    /// <param name="iv">向量</param>
    /// <returns>密文</returns>
    public static string DESEncrypt(string data, string key, string iv)
    {
        // Key and IV come from separate strings here, and each must be 8 ASCII bytes for
        // CreateEncryptor to accept it.
        byte[] byKey = System.Text.ASCIIEncoding.ASCII.GetBytes(key);
        byte[] byIV = System.Text.ASCIIEncoding.ASCII.GetBytes(iv);

        var cryptoProvider = new DESCryptoServiceProvider();
        MemoryStream ms = new MemoryStream();
        CryptoStream cst = new CryptoStream(ms, cryptoProvider.CreateEncryptor(byKey, byIV), CryptoStreamMode.Write);

        StreamWriter sw = new StreamWriter(cst);
        sw.Write(data);
        sw.Flush();
        // The Flush before it pushes buffered characters into the CryptoStream, and
        // FlushFinalBlock then pads and writes the last block; without it the final partial block
        // never reaches ms.
        cst.FlushFinalBlock();
        sw.Flush();
        // GetBuffer returns the whole internal array, which can be longer than the data, so only
        // ms.Length bytes are encoded.
        return Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
    }

    /// <summary>
    /// DES解密
    /// </summary>
    public static string DESDecrypt(string data, string key, string iv)
    {
        byte[] byKey = System.Text.ASCIIEncoding.ASCII.GetBytes(key);
        byte[] byIV = System.Text.ASCIIEncoding.ASCII.GetBytes(iv);

        byte[] byEnc;
        try
        {
            // Any decoding failure, including a null string, makes the method return null instead
            // of throwing.
            byEnc = Convert.FromBase64String(data);
        }
        catch
        {
            return null;
        }


        var cryptoProvider = new DESCryptoServiceProvider();
        MemoryStream ms = new MemoryStream(byEnc);
        CryptoStream cst = new CryptoStream(ms, cryptoProvider.CreateDecryptor(byKey, byIV), CryptoStreamMode.Read);
        StreamReader sr = new StreamReader(cst);
        // Decryption happens as the reader pulls bytes, so a wrong key or IV surfaces here as an
        // uncaught exception.
        return sr.ReadToEnd();
    }
    #endregion

    #region RSA

    /// <summary>
    ///  加密方法
    /// </summary>
    /// <param name="express">要加密的字符串</param>
    /// <param name="KeyContainerName">key容器的名字</param>
    /// <returns>返回加密后的字符串</returns>
    public static string RSAEncryption(string express, string KeyContainerName)
    {
        CspParameters param = new CspParameters();
        // Both RSA methods open the same named container and so share one persisted key pair; a
        // null name falls back to RSADefulatKey.
        param.KeyContainerName = KeyContainerName != null ? KeyContainerName : RSADefulatKey;
        //建议通过专用的密钥容器使用 CspParameters，因为这样可以避免在 .NET Framework v2.0 中由于使用随机密钥容器而可能出现的问题。
        using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(param))
        {
            // Both sides use Encoding.Default, so text round-trips only where encryption and
            // decryption share that default.
            byte[] plaindata = Encoding.Default.GetBytes(express);//将要加密的字符串，转换为字节数组 
            // false selects PKCS#1 v1.5 padding, which limits the input to the key size in bytes
            // minus 11, for example 117 bytes for a 1024-bit key.
            byte[] encryptdata = rsa.Encrypt(plaindata, false);
            return Convert.ToBase64String(encryptdata);
        }
    }
    /// <summary>
    /// RSA解密
    /// </summary>
    /// <param name="ciphertext">要解密的字符串</param>
    /// <param name="KeyContainerName">key容器名称</param>
    public static string RSADecrypt(string ciphertext, string KeyContainerName)
    {
        CspParameters param = new CspParameters();
        param.KeyContainerName = KeyContainerName != null ? KeyContainerName : RSADefulatKey;

        using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(param))
        {
            // Invalid Base64 throws here, whereas DESDecrypt returns null.
            var byEnc = Convert.FromBase64String(ciphertext);
            byte[] PlainByte = rsa.Decrypt(byEnc, false);
            return Encoding.Default.GetString(PlainByte);
        }
    }
    #endregion

    #region BASE64
    /// <summary>
    /// Base64 加密 默认UTF8编码
    /// </summary>
    public static string Base64Encrypt(string input)
    {
        // This reversible encoding is fixed to UTF-8 here, e.g. "abc" becomes "YWJj".
        return Base64Encrypt(input, new UTF8Encoding());
    }
    /// <summary>
    /// Base64 加密
    /// </summary>
    public static string Base64Encrypt(string input, Encoding encode)
    {
        return Convert.ToBase64String(encode.GetBytes(input));
    }
    /// <summary>
    /// Base64 解密 默认UTF8编码
    /// </summary>
    public static string Base64Decrypt(string input)
    {
        return Base64Decrypt(input, new UTF8Encoding());
    }
    /// <summary>
    /// Base64 解密
    /// </summary>
    public static string Base64Decrypt(string input, Encoding encode)
    {
        // Input that isn't valid Base64 makes FromBase64String throw.
        return encode.GetString(Convert.FromBase64String(input));
    }
    #endregion

    #region SHA1

    /// <summary>
    /// SHA1 加密，返回Base64字符串
    /// </summary>
    /// <param name="Txt">需要加密字符串</param>
    /// <returns>Base64字符串</returns>
    public static string SHA1Encrypt(string Txt)
    {
        // The text is hashed as its Encoding.Default bytes, and the 20-byte digest becomes 28
        // Base64 characters.
        byte[] data = Encoding.Default.GetBytes(Txt);
        SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider();
        var byt = sha.ComputeHash(data);
        return Convert.ToBase64String(byt);
    }

    #endregion

    #region SHA256

    /// <summary>
    /// SHA256函数
    /// </summary>
    public static string SHA256Encrypt(string Txt)
    {
        byte[] data = Encoding.Default.GetBytes(Txt);

        SHA256CryptoServiceProvider sha = new SHA256CryptoServiceProvider();
        // The 32-byte digest becomes 44 Base64 characters.
        var byt = sha.ComputeHash(data);
        return Convert.ToBase64String(byt);
    }

    #endregion

    #region SHA384

    /// <summary>
    /// SHA384
    /// </summary>
    public static string SHA384Encrypt(string Txt)
    {
        byte[] data = Encoding.Default.GetBytes(Txt);
        SHA384CryptoServiceProvider sha = new SHA384CryptoServiceProvider();
        // The 48-byte digest becomes 64 Base64 characters.
        var byt = sha.ComputeHash(data);
        return Convert.ToBase64String(byt);
    }

    #endregion

    #region SHA512

    /// <summary>
    /// SHA512 
    /// </summary>
    public static string SHA512Encrypt(string Txt)
    {
        byte[] data = Encoding.Default.GetBytes(Txt);
        SHA512CryptoServiceProvider sha = new SHA512CryptoServiceProvider();
        // The 64-byte digest becomes 88 Base64 characters.
        var byt = sha.ComputeHash(data);
        return Convert.ToBase64String(byt);
    }

    #endregion

    #region Aes

    /// <summary>
    /// Aes加密函数。
    /// </summary>
    /// <param name="str">加密明文/原文</param>
    /// <param name="key">密钥</param>
    public static string AesEncrypt(string str, string key)
    {
        // Null or empty input returns null, not the empty string MD5EncryptString gives.
        if (string.IsNullOrEmpty(str)) return null;
        byte[] toEncryptArray = Encoding.UTF8.GetBytes(str);

        // The key's UTF-8 bytes must total 16, 24 or 32 or setting Key throws; ECB mode uses no
        // IV, so only the key has to match in AesDecrypt.
        RijndaelManaged rm = new RijndaelManaged
        {
            Key = Encoding.UTF8.GetBytes(key),
            Mode = CipherMode.ECB,
            Padding = PaddingMode.PKCS7
        };

        ICryptoTransform cTransform = rm.CreateEncryptor();
        // PKCS7 rounds up to 16-byte blocks: a 5-byte input yields 16 bytes (24 Base64
        // characters), and a 16-byte input yields 32.
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Convert.ToBase64String(resultArray);
    }

    /// <summary>
    /// Aes解密函数。
    /// </summary>
    /// <param name="str">解密得原文</param>
    /// <param name="key">密钥</param>
    public static string AesDecrypt(string str, string key)
    {
        if (string.IsNullOrEmpty(str)) return null;

        // Holds the ciphertext decoded from Base64, and invalid input throws.
        byte[] toEncryptArray = Convert.FromBase64String(str);
        RijndaelManaged rm = new RijndaelManaged
        {
            Key = Encoding.UTF8.GetBytes(key),
            Mode = CipherMode.ECB,
            Padding = PaddingMode.PKCS7
        };

        ICryptoTransform cTransform = rm.CreateDecryptor();
        // A wrong key usually fails the padding check and throws rather than returning garbled
        // text.
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
        return Encoding.UTF8.GetString(resultArray);
    }

    #endregion
}
