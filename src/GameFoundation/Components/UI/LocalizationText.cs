/*
 * Shows a localized string on a UI Text by reading the entry for its key from the shared
 * Localization asset, and rewrites it whenever the zone changes. It listens to the zone event only
 * while enabled, so Localization.instance must exist when the component is enabled.
 */
using GameFoundation.ScriptableObjects;
using UnityEngine;
using UnityEngine.UI;

namespace GameFoundation.Components.UI
{
    [AddComponentMenu("UI/LocalizationText", 11)]
    public class LocalizationText : Text
    {
        [SerializeField] private string _localizationKey;

        public string localizationKey
        {
            get { return _localizationKey; }
            set
            {
                _localizationKey = value;
                // Setting the key refreshes the text at once, even while the component is
                // disabled.
                UpdateText();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateText();
            // The text is refreshed before subscribing, so an enabled component never shows an
            // entry from an earlier zone.
            Localization.instance.ZoneChangeEv += UpdateText;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Localization.instance.ZoneChangeEv -= UpdateText;
        }

        private void UpdateText()
        {
            text = Localization.instance[_localizationKey];
        }

        public void Format(string key, params object[] values)
        {
            // The localized entry is used as the composite format string; e.g. an entry "Level
            // {0}" with values 3 gives "Level 3". A later zone change runs UpdateText, which
            // writes the unformatted entry back.
            var format = Localization.instance[key];
            text = string.Format(format, values);
        }

        public void Format(params object[] values)
        {
            Format(localizationKey, values);
        }
    }
}
