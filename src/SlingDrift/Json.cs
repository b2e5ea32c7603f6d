/*
 * Loads per-level integer settings from the JSON text asset at Resources path
 * "SlingDrift/Json/sling_dict" into seven static lists. Index i in every list holds level i+1.
 * OnAwake is not a Unity message, so some caller has to invoke it before the lists are read.
 * Because the lists are static, all instances share one copy, and the count check stops repeat
 * calls from adding duplicates.
 */
using System.Collections.Generic;   
using UnityEngine;  
using Newtonsoft.Json;
using UnityEngine.UI;   
using UnityEngine.EventSystems;
using Newtonsoft.Json.Linq;
namespace SlingDrift
{
  public class Json : MonoBehaviour
    {
        public static List<int> _180 = new List<int> { };
        public static List<int> _360 = new List<int> { };
        public static List<int> _90 = new List<int> { };
        public static List<int> b_interval = new List<int> { };
        public static List<int> curve = new List<int> { };
        public static List<int> m_interval = new List<int> { };
        public static List<int> reward = new List<int> { };
        public void OnAwake()
        {
            // If the JSON held no levels, the list stays empty and every call parses the file
            // again.
            if (_180.Count != 0) return;
            var tAsset =Resources.Load("SlingDrift/Json/sling_dict") as TextAsset;
            var jsonObject = JObject.Parse(tAsset.text);
            string prefix;
            // Keys are assumed to run from level_0001 up to level_N with no gaps, where N is the
            // number of top-level keys.
            for (int i = 0; i < jsonObject.Count; i++)
            {
                // Keys are zero-padded to four digits: level 7 gives "level_0007", level 12 gives
                // "level_0012", level 123 gives "level_0123".
                if (i + 1 >= 1000)
                {
                     prefix = "level_";
                }
                else if (i + 1 >= 100)
                {
                     prefix = "level_0";
                }
                else if (i + 1 >= 10)
                {
                     prefix ="level_00";
                }
                else
                {
                     prefix = "level_000";
                }
                _180.Add((int)jsonObject[prefix + (i + 1)]["180"]);
                _360.Add((int)jsonObject[prefix + (i + 1)]["360"]);
                _90.Add((int)jsonObject[prefix + (i + 1)]["90"]);
                b_interval.Add((int)jsonObject[prefix + (i + 1)]["b_interval"]);
                curve.Add((int)jsonObject[prefix + (i + 1)]["curve"]);
                m_interval.Add((int)jsonObject[prefix + (i + 1)]["m_interval"]);
                reward.Add((int)jsonObject[prefix + (i + 1)]["reward"]);
            }
        }
    }
}
