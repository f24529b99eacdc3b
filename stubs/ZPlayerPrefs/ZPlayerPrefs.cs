// Stand-in for the ZPlayerPrefs plug-in: PlayerPrefs whose keys and values are stored AES-encrypted with a key made from the password and salt given to Initialize.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class ZPlayerPrefs
{
    static byte[] key, iv;

    public static void Initialize(string password, string salt)
    {
        var bytes = Rfc2898DeriveBytes.Pbkdf2(password, Encoding.UTF8.GetBytes(salt.PadRight(8, '.')), 1000, HashAlgorithmName.SHA256, 48);
        key = bytes[..32];
        iv = bytes[32..];
    }

    static string Encrypt(string plain)
    {
        using (var aes = Aes.Create())
        {
            aes.Key = key;
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), iv));
        }
    }

    static string Decrypt(string cipher)
    {
        using (var aes = Aes.Create())
        {
            aes.Key = key;
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipher), iv));
        }
    }

    static string Read(string name) { return Decrypt(PlayerPrefs.GetString(Encrypt(name))); }
    static void Write(string name, string value) { PlayerPrefs.SetString(Encrypt(name), Encrypt(value)); }

    public static bool HasKey(string name) { return PlayerPrefs.HasKey(Encrypt(name)); }
    public static void Save() { PlayerPrefs.Save(); }

    public static void SetInt(string name, int value) { Write(name, value.ToString(CultureInfo.InvariantCulture)); }
    public static void SetFloat(string name, float value) { Write(name, value.ToString("R", CultureInfo.InvariantCulture)); }
    public static void SetString(string name, string value) { Write(name, value); }

    public static int GetInt(string name, int defaultValue = 0) { return HasKey(name) ? int.Parse(Read(name), CultureInfo.InvariantCulture) : defaultValue; }
    public static float GetFloat(string name, float defaultValue = 0f) { return HasKey(name) ? float.Parse(Read(name), CultureInfo.InvariantCulture) : defaultValue; }
    public static string GetString(string name, string defaultValue = "") { return HasKey(name) ? Read(name) : defaultValue; }
}
