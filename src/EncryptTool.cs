/*
 * Turns a string into uppercase hex text by DES-encrypting its UTF-8 bytes, turns such hex back
 * into the string, and makes lowercase hex MD5 digests. Encrypt and Decrypt take their key and IV
 * from the same constant, so Decrypt only recovers text made by Encrypt while that constant stays
 * the same.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class EncryptTool
{
    const string _desKey = "PLACEHOLDER_KEY0";

    /// <summary>
    /// DES needs an 8-byte key, so this takes the first eight ASCII characters. The constant
    /// therefore needs at least 16 characters so both this slice and the IV slice succeed.
    /// </summary>
    private static byte[] EncryptKey
    {
        get
        {
            return Encoding.ASCII.GetBytes(_desKey.Substring(0, 8));
        }
    }

    /// <summary>
    /// The IV is the next eight characters, so key and IV never overlap.
    /// </summary>
    private static byte[] EncryptIV
    {
        get
        {
            return Encoding.ASCII.GetBytes(_desKey.Substring(8, 8));
        }
    }

    public static string Encrypt(string PlainText)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();//实例化 DES 加密服务提供者
        try
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Stream cryStream = new CryptoStream(ms, des.CreateEncryptor(EncryptKey, EncryptIV), CryptoStreamMode.Write);//将数据链接到加密转换的流
                StreamWriter sWriter = new StreamWriter(cryStream, Encoding.UTF8);
                // WriteLine adds a line break, so the ciphertext covers it too; Decrypt's ReadLine
                // drops it again.
                sWriter.WriteLine(PlainText);
                sWriter.Close();//关闭 cryStream
                cryStream.Close();
                byte[] tmp = ms.ToArray();//在 调用 ToArray()（关闭cryStream 后再调用就可得到所有字节）之前关闭加密流
                ms.Close();
                StringBuilder builder = new StringBuilder();
                foreach (byte alp in tmp)
                {
                    // Each byte becomes two uppercase hex digits, e.g. 10 becomes "0A", so the
                    // result is twice as long as the ciphertext.
                    builder.AppendFormat("{0:X2}", alp);
                }
                return builder.ToString();
            }
        }
        catch (IOException e)
        {
            throw e;
        }
    }

    public static string Decrypt(string CypherText)
    {
        // Integer division reads the text in pairs of digits and ignores an odd last character,
        // e.g. 33 characters give 16 bytes; a non-hex pair makes Convert.ToInt32 throw.
        byte[] byEnc = new byte[CypherText.Length / 2];
        for (int index = 0; index < CypherText.Length / 2; index++)
        {
            int value = Convert.ToInt32(CypherText.Substring(index * 2, 2), 16);
            byEnc[index] = (byte)value;
        }
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        try
        {
            using (MemoryStream ms = new MemoryStream(byEnc))
            {
                Stream cryStream = new CryptoStream(ms, des.CreateDecryptor(EncryptKey, EncryptIV), CryptoStreamMode.Read);
                StreamReader sRead = new StreamReader(cryStream, Encoding.UTF8);
                // Only the first line comes back, so plain text holding line breaks returns cut at
                // the first one.
                string str = sRead.ReadLine();
                sRead.Close();
                cryStream.Close();
                ms.Close();
                return str;
            }
        }
        catch (IOException e)
        {
            throw e;
        }
    }

    /// <summary>
    /// MD5 哈希，返回32位小写十六进制字符串
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static string Md5Encrypt(string input)
    {
        using (var md5 = MD5.Create())
        {
            var result = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
            var sb = new StringBuilder();
            for (int i = 0; i < result.Length; i++)
                sb.Append(result[i].ToString("x2"));
            return sb.ToString().ToLower();
        }
    }
}
