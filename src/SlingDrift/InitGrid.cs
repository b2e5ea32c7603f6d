using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SlingDrift
{
    /// <summary>
    /// The car shop's row of vehicle icons, one per sprite, built when the shop first opens. Each
    /// icon is named by its index (UI parses the name) and has a collider for the shop pointer
    /// (UiArrow). An icon stays dark until its "&lt;sprite&gt;Buy" flag is 1; UI fades it white
    /// when it is bought.
    /// </summary>
    public class InitGrid : MonoBehaviour
    {
        // Paired by index with UI's price list, so at most 14.
        public List<Sprite> UiSprites = new List<Sprite>();
        public float Spacing = 250f;//图标间距

        private void Awake()
        {
            for (int i = 0; i < UiSprites.Count; i++)
            {
                var item = new GameObject(i.ToString(), typeof(RectTransform));
                item.transform.SetParent(transform, false);
                item.GetComponent<RectTransform>().anchoredPosition = new Vector2(i * Spacing, 0);
                var image = item.AddComponent<Image>();
                image.sprite = UiSprites[i];
                if (PlayerPrefs.GetInt(UiSprites[i].name + "Buy") == 1) { image.color = Color.white; } else { image.color = Color.black; }
                // Narrower than the spacing, so the pointer touches one icon at a time.
                item.AddComponent<BoxCollider2D>().size = new Vector2(Spacing * 0.8f, Spacing * 0.8f);
            }
        }
    }
}
