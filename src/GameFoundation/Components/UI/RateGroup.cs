/*
 * Star-style rating. Clicking one of the child Images sets Rate to its 1-based position and shows
 * the checked sprite on it and on every image before it. It then raises _onRate with that value.
 * The unchecked sprite is taken from the first image at Start.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameFoundation.Components.UI
{
    public class RateGroup : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private Sprite _checkStateSprite;
        [SerializeField] private OnRate _onRate;
        
        private Image[] _images;
        private Sprite _originSprite;

        public int Rate { get; private set; }
        
        private void Start()
        {
            // Includes an Image on this GameObject itself, in hierarchy order; that order defines
            // the rating.
            _images = GetComponentsInChildren<Image>();
            if (_images.Length == 0) {
                Debug.LogError("No image type child!!");
                return;
            }
            
            _originSprite = _images[0].sprite;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            var pressedImage = eventData.pointerEnter.GetComponent<Image>();
            if (pressedImage == null) {
                return;
            }

            // E.g. clicking the third image gives 3, and images 0–2 are checked. An Image not in
            // the array gives IndexOf −1, so Rate is 0 and none is checked.
            Rate = Array.IndexOf(_images, pressedImage) + 1;
            UpdateCheckState(pressedImage);
            _onRate.Invoke(Rate);
        }

        private void UpdateCheckState(Image pressedImg)
        {
            for (int i = 0; i < _images.Length; i++) {
                _images[i].sprite = i < Rate ? _checkStateSprite : _originSprite;
            }
        }

        public void Reset()
        {
            // Only the sprites are restored; Rate keeps its last value.
            Array.ForEach(_images, img => img.sprite = _originSprite);
        }

        [Serializable]
        public class OnRate : UnityEvent<int> {}
    }
}
