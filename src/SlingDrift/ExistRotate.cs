using UnityEngine;

namespace SlingDrift
{
    public class ExistRotate : MonoBehaviour
    {
        private bool isMouseUp;
        private bool isStepMouseUp;
        void Start()
        {

        }

        void Update()
        {
            // Trigger callbacks come with the physics steps, and a frame may have none, so a
            // release is kept for the next step.
            if (Input.GetMouseButtonUp(0)) { isMouseUp = true; }
        }

        void FixedUpdate()
        {
            isStepMouseUp = isMouseUp;
            isMouseUp = false;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
        }
        private void OnTriggerStay2D(Collider2D collision)
        {
            // A release is checked every physics step while overlapping, so letting go inside this
            // zone releases the car from the curve.
            if (collision.name == "Player" && isStepMouseUp)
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
