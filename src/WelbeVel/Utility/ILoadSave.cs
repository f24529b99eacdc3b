/*
 * A key-value store for saved data: plain values by key, and whole objects under one key.
 */
namespace WelbeVel.Utility
{
    public interface ILoadSave
    {
        bool HasKey(string key);
        int GetInt(string key, int defaultValue);
        string GetString(string key, string defaultValue);
        float GetFloat(string key, float defaultValue);
        void SetInt(string key, int value);
        void SetString(string key, string value);
        void SetFloat(string key, float value);
        void ClearAll();
        void Clear(string key);
        void Save();
        void SetObject(string key, object Value);
        T GetObject<T>(string key) where T : class;
    }
}
