/*
 * Registers this object's SpriteRenderer in GameStart.Instance.ArrayMapSprite on Awake.
 */
using UnityEngine;

namespace SlingDrift {
    public class MapColor : MonoBehaviour {
        private void Awake() {
            GameStart.Instance.ArrayMapSprite.Add(this.GetComponent<SpriteRenderer>());
        }
    }
}
