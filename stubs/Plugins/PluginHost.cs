// Stand-in plumbing for the plug-ins: a hidden object whose frames deliver their delayed answers (a store's or an ad network's reply).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PluginStandIns
{
    internal class PluginHost : MonoBehaviour
    {
        private static PluginHost _instance;

        private readonly List<KeyValuePair<float, Action>> _pending = new List<KeyValuePair<float, Action>>();

        /// <summary>
        /// Runs action on the first frame at least seconds of game time from now. The host is made
        /// again after the engine has destroyed it, and what was pending goes with the old one.
        /// </summary>
        public static void After(float seconds, Action action)
        {
            if (_instance == null)
            {
                var go = new GameObject("PluginHost");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<PluginHost>();
            }

            _instance._pending.Add(new KeyValuePair<float, Action>(Time.time + seconds, action));
        }

        private void Update()
        {
            var due = _pending.FindAll(x => x.Key <= Time.time);
            _pending.RemoveAll(x => x.Key <= Time.time);
            foreach (var item in due)
            {
                item.Value();
            }
        }
    }
}
