/*
 * When a collider enters this trigger on an object with an Image, passes the sprite name, its
 * saved "<name>Buy" flag (0 when unset) and the object to SetBuyButton.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SlingDrift
{
    public class UiArrow : MonoBehaviour
    {
        private void Start()
        {
        }

        private void Update()
        {
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.GetComponent<Image>() == null)
            {
                return;
            }
            string name = collision.GetComponent<Image>().sprite.name;
            GameStart.Instance.ui.SetBuyButton(PlayerPrefs.GetInt(name + "Buy"), name, collision.gameObject);
        }
    }
}
