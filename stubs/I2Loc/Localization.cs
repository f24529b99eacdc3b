// Stand-in for I2 Localization: terms looked up in the current language's table, falling back to the term itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static readonly Dictionary<string, Dictionary<string, string>> languages = new Dictionary<string, Dictionary<string, string>>();
        static string current = "English";

        public static event Action OnLocalizeEvent;

        public static string GetTranslation(string term)
        {
            return term != null && languages.TryGetValue(current, out var table) && table.TryGetValue(term, out var text) ? text : null;
        }
    }

    public static class ScriptLocalization
    {
        public static string Get(string term) { return LocalizationManager.GetTranslation(term) ?? term; }
    }

    public class Localize : MonoBehaviour
    {
    }
}
