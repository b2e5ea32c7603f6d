/*
 * Hides this object when a collider named "Player" enters its 2D trigger.
 */
using UnityEngine;

namespace SlingDrift
{
    public class Gold : MonoBehaviour
    {
        void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.name == "Player")//如果是玩家碰到了
            {
                gameObject.SetActive(false);
            }
        }

    }
}
