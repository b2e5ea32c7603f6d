using System.Collections;
using UnityEngine;

namespace SlingDrift
{
    /// <summary>
    /// The curve's number label (a TextMesh from the car's ArrayNums pool). When the curve is passed
    /// it fades out and is then deactivated, which returns it to the pool; CurveTarget.OnNum sets
    /// its alpha back to 1 when it numbers the next piece.
    /// </summary>
    public class NumTextMesh : MonoBehaviour
    {
        [HideInInspector]
        public bool isColor;//已通过

        private void OnEnable()
        {
            isColor = false;
        }

        public void OnRenew()
        {
            isColor = true;
            StartCoroutine(OnFade());
        }

        private IEnumerator OnFade()
        {
            var textMesh = GetComponent<TextMesh>();
            // About half a second from full alpha to none.
            while (textMesh.color.a > 0)
            {
                textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, Mathf.Max(0, textMesh.color.a - 2f * Time.deltaTime));
                yield return null;
            }
            gameObject.SetActive(false);
        }
    }
}
