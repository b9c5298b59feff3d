// Stand-in for the ZPlayerPrefs asset (encrypted player prefs): keys are hashed and values encrypted
// with what the password and salt derive, and stored through PlayerPrefs.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs
{
    static string Password, Salt;
    static byte[] Key, HashKey;

    public static void Initialize(string newPassword, string newSalt)
    {
        if (newPassword == Password && newSalt == Salt)
            return;
        byte[] derived = Rfc2898DeriveBytes.Pbkdf2(newPassword, Encoding.UTF8.GetBytes(newSalt), 10000, HashAlgorithmName.SHA256, 64);
        Key = derived[..32];
        HashKey = derived[32..];
        Password = newPassword;
        Salt = newSalt;
    }

    public static int GetInt(string key, int defaultValue = 0) =>
        Get(key) is string value ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

    public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

    public static float GetFloat(string key, float defaultValue = 0f) =>
        Get(key) is string value ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

    public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));

    static string Name(string key) => Convert.ToHexString(HMACSHA256.HashData(HashKey, Encoding.UTF8.GetBytes(key)));

    static string Get(string key)
    {
        string saved = PlayerPrefs.GetString(Name(key), null);
        if (saved == null)
            return null;
        byte[] stored = Convert.FromBase64String(saved);
        using Aes aes = Aes.Create();
        aes.Key = Key;
        return Encoding.UTF8.GetString(aes.DecryptCbc(stored[16..], stored[..16]));
    }

    static void Set(string key, string value)
    {
        using Aes aes = Aes.Create();
        aes.Key = Key;
        byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
        PlayerPrefs.SetString(Name(key), Convert.ToBase64String([.. aes.IV, .. cipher]));
    }
}
