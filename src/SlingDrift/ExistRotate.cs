using UnityEngine;

namespace SlingDrift
{
    public class ExistRotate : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
        }
        private void OnTriggerStay2D(Collider2D collision)
        {
            // Button release is checked every frame while overlapping, so letting go inside this
            // zone releases the car from the curve.
            if (collision.name == "Player" && Input.GetMouseButtonUp(0))
            {
                GameStart.Instance.move.isExistRotate = true;
                // Hides the sibling "Tag" object once the release here has been used.
                transform.parent.transform.Find("Tag").gameObject.SetActive(false);
                GameStart.Instance.move.TempisLeaveTarget = true;
                GameStart.Instance.move.ArrayTempZsNum = 0;
                if (!GameStart.Instance.move.isMouseDown) { GameStart.Instance.move.LeaveTarget(); }
            }

        }
    }
}
