// Stand-in for I2 Localization: no language source is loaded, so a term reads as itself and the language never changes.
using System;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static event Action OnLocalizeEvent;
    }

    public static class ScriptLocalization
    {
        public static string Get(string term) { return term; }
    }

    public class Localize : MonoBehaviour
    {
    }
}
