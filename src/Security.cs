/*
 * Encrypts text with AES under a new random 16-character key on each call and hides that key
 * inside the Base64 ciphertext; Decrypt finds it and removes it again. The key's UTF-8 bytes serve
 * as both the key and the IV.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class Security
{
    //Key必须为16位,这里采用随机数生成法 
    private const string KeySeed = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

    public static string Encrypt(string input)
    {
        string key = RandomKey();

        AesManaged aes = new AesManaged();

        byte[] rgbKey = Encoding.UTF8.GetBytes(key);
        ICryptoTransform encryptor = aes.CreateEncryptor(rgbKey, rgbKey);
        byte[] inputBytes = Encoding.UTF8.GetBytes(input);
        byte[] outputBytes = encryptor.TransformFinalBlock(inputBytes, 0, inputBytes.Length);

        StringBuilder builder = new StringBuilder(Convert.ToBase64String(outputBytes));
        // Decrypt can find the key because inserting 16 characters leaves length % 16 unchanged.
        // Example: 24 Base64 characters put the key at index 8, and the 40-character result gives
        // 40 % 16 = 8.
        int position = builder.Length % 16;
        builder.Insert(position, key);
        return builder.ToString();
    }

    public static string Decrypt(string input)
    {
        StringBuilder builder = new StringBuilder(input);
        string key = builder.ToString().Substring(builder.Length % 16, 16);
        builder.Remove(builder.Length % 16, 16);
        input = builder.ToString();

        AesManaged aes = new AesManaged();

        byte[] rgbKey = Encoding.UTF8.GetBytes(key);
        ICryptoTransform decryptor = aes.CreateDecryptor(rgbKey, rgbKey);
        byte[] inputBytes = Convert.FromBase64String(input);
        byte[] outputBytes = decryptor.TransformFinalBlock(inputBytes, 0, inputBytes.Length);

        string output = Encoding.UTF8.GetString(outputBytes, 0, outputBytes.Length);
        return output;
    }

    private static string RandomKey()
    {
        StringBuilder builder = new StringBuilder(16);
        byte[] randomBytes = new byte[16];
        new RNGCryptoServiceProvider().GetBytes(randomBytes);
        for (int i = 0; i < 16; i++)
        {
            // Each random byte picks one of the 64 seed characters by modulo, so the result is 16
            // ASCII characters, which encode to a 16-byte key.
            builder.Append(KeySeed[randomBytes[i] % KeySeed.Length]);
        }
        return builder.ToString();
    }
}
