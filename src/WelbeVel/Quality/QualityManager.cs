/*
 * Holds graphics quality settings in one QualityData object, stores them as XML in PlayerPrefs,
 * and applies them to QualitySettings. The static properties load on first use, update the data
 * and apply the change at once, but only Save writes anything to PlayerPrefs. Load runs in Start
 * and lazily from the properties.
 */
using System;
using UnityEngine;
using WelbeVel.Serialize;

namespace WelbeVel.Quality {
    public partial class QualityManager : Singleton<QualityManager> {

        private QualityData qualityData;

        [Serializable]
        public partial class QualityData {
            public int AntiAliasing;
            public int TextureQuality;

        }

        public static int AntiAliasing {
            get {
                Instance.LoadIfNotLoaded();
                return Instance.qualityData.AntiAliasing;
            }
            set {
                Instance.LoadIfNotLoaded();
                Instance.qualityData.AntiAliasing = value;

                // Turns the stored level into a sample count: 1 becomes 2, 2 becomes 4, and 0
                // stays 0.
                int tmpValue = value == 1 ? 2 : (value * value);
                QualitySettings.antiAliasing = tmpValue;
            }
        }

        public static int TextureQuality {
            get {
                Instance.LoadIfNotLoaded();
                return Instance.qualityData.TextureQuality;
            }
            set {
                Instance.LoadIfNotLoaded();
                Instance.qualityData.TextureQuality = value;

                // 0 gives full-resolution textures, and each step up halves texture size.
                QualitySettings.masterTextureLimit = value;
            }
        }

        void Start() {
            Load();
        }

        public static void Save() {
            // Nothing is written if the data was never loaded.
            if (Instance.qualityData != null) {
                PlayerPrefs.SetString("QualityData", SerializeToString.XmlSerializeToString(Instance.qualityData));
                PlayerPrefs.Save();
            }
        }

        public static void Load() {
            // The ?? fallback supplies default data when the key is missing or the stored XML
            // yields nothing.
            Instance.qualityData = SerializeToString.XmlDeserializeFromString<QualityData>(PlayerPrefs.GetString("QualityData", string.Empty)) ?? new QualityData();

            AntiAliasing = Instance.qualityData.AntiAliasing;
            TextureQuality = Instance.qualityData.TextureQuality;
        }

        /// <summary>
        /// Lets the static properties work before Start has run.
        /// </summary>
        protected void LoadIfNotLoaded() {
            if (qualityData == null) Load();
        }
    }
}
