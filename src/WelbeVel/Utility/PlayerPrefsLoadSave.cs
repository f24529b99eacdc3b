/*
 * Implements ILoadSave on Unity PlayerPrefs: each base call forwards to the matching PlayerPrefs
 * method with the same key and default, and objects are stored as XML text under a single string
 * key. Values set here stay in memory until Save flushes them to disk, or until Unity does so on
 * quit.
 */
using UnityEngine;
using WelbeVel.Serialize;
using WelbeVel.Utility;

namespace WelbeVel.Utility
{
    public class PlayerPrefsLoadSave : ILoadSave
    {
        public PlayerPrefsLoadSave()
        {
        }

        #region BaseData
        public bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public void ClearAll()
        {
            // Removes every key, including the keys that other services such as the daily reward
            // service keep.
            PlayerPrefs.DeleteAll();
        }

        public void Clear(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public void Save()
        {
            PlayerPrefs.Save();
        }

        #endregion


        public void SetObject(string key, object Value)
        {
            // The object becomes one XML string, so SetString and GetString on the same key see
            // that text.
            PlayerPrefs.SetString(key, SerializeToString.XmlSerializeToString(Value));
        }

        public T GetObject<T>(string key) where T : class
        {
            // A missing key passes an empty string to the deserializer.
            return SerializeToString.XmlDeserializeFromString<T>(PlayerPrefs.GetString(key, string.Empty));
        }
    }
}
