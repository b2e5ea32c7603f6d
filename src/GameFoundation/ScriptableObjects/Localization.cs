/*
 * Holds the active language zone and its lookup tables as a ScriptableObject reached through a
 * static instance. Awake restores the zone from PlayerPrefs, and each change is saved and
 * announced through ZoneChangeEv. Listeners such as LocalizationText then re-read their keys. The
 * indexer picks the table for "EN" or "CN" and returns an empty string for anything it cannot
 * resolve.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameFoundation.ScriptableObjects
{
    [CreateAssetMenu(fileName = "Localization", menuName = "GameFoundation/Localization")]
    public class Localization : ScriptableObject
    {
        private const string ZONE_SAVE_KEY = "localization_zone";
        
        private static Localization _instance;
        private string _zone;
        [SerializeField] private TextAsset _sheet;
        public event Action ZoneChangeEv;

        private string[] _keys = { "PLAY", "PAUSE" };
        private string[] _zones = { "EN", "CN" };
        private Dictionary<string, string> _dic = new Dictionary<string, string>()
        {
            { "PLAY", "play" }, { "PAUSE", "pause" }
        };
        
        private Dictionary<string, string> _dicCn = new Dictionary<string, string>()
        {
            { "PLAY", "播放" }, { "PAUSE", "暂停" }
        };

        private Localization()
        {
            // The static instance points at the most recently constructed asset and stays null
            // until one is created.
            _instance = this;    
        }
        
        public static Localization instance
        {
            get { return _instance; }
        }

        public string zone
        {
            get => _zone;
            set
            {
                // Setting the same zone again neither saves nor raises the event.
                if (value == _zone) {
                    return ;
                }
                
                _zone = value;
                PlayerPrefs.SetString(ZONE_SAVE_KEY, _zone);
                // Raised after _zone is updated, so handlers read the new zone through the
                // indexer.
                ZoneChangeEv?.Invoke();
            }
        }

        /// <summary>
        /// Returns the array itself, so callers share it with this asset.
        /// </summary>
        public string[] keys => _keys;

        public string[] zones => _zones;

        public string this[string key]
        {
            get
            {
                if (string.IsNullOrEmpty(key)) {
                    return string.Empty;
                }
                
                string result;
                Dictionary<string, string> dic = null;
                // A zone other than "EN" or "CN", or a key missing from the table, yields an empty
                // string; e.g. "PLAY" in "CN" gives "播放".
                if (zone == "EN") {
                    dic = _dic;
                }
                else if(zone == "CN") {
                    dic = _dicCn;
                }
                
                if (dic != null && dic.TryGetValue(key, out result)) {
                    return result;
                }
                
                return string.Empty;
            }
        }

        private void Awake()
        {
            // _zone starts null, so even the default "EN" differs from it and is saved and
            // announced.
            zone = PlayerPrefs.GetString(ZONE_SAVE_KEY, "EN");
        }
    }

}
