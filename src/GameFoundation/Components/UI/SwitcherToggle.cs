/*
 * Shows one of two GameObjects to mirror a Toggle's state: the checked one while on, the unchecked
 * one while off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameFoundation.Components.UI
{
    [RequireComponent(typeof(Toggle))]
    public class SwitcherToggle : MonoBehaviour
    {
        [SerializeField] private GameObject _unCheckedImg;
        [SerializeField] private GameObject _checkedImg;

        private void Start()
        {
            var toggle = GetComponent<Toggle>();   
            toggle.onValueChanged.AddListener(OnToggleValueChanged);
            // Applies the starting isOn once, because onValueChanged fires only on later changes.
            OnToggleValueChanged(toggle.isOn);
        }

        private void OnToggleValueChanged(bool isChecked)
        {
            _unCheckedImg.SetActive(!isChecked);
            _checkedImg.SetActive(isChecked);
        }
    }
}
