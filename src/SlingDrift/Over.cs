using UnityEngine;

namespace SlingDrift
{
    /// <summary>
    /// A wall of a track piece (a child tagged "Collider"). An armed wall that the running car
    /// touches ends the run. Walls are armed from the start; only the two outer walls of a 360 are
    /// disarmed by CurveTarget.OnEnable until the car enters that curve.
    /// </summary>
    public class Over : MonoBehaviour
    {
        public bool isCollider = true;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // A stopped car (crashed, won or paused) does not crash again, so touching two walls
            // at once fails only once.
            if (!isCollider || collision.name != "Player" || !GameStart.Instance.move.isStart) { return; }
            GameStart.Instance.move.isStart = false;
            GameStart.Instance.Player.transform.Find("Effect_blast").gameObject.SetActive(true);//爆炸
            GameStart.Instance.ui.OnFail();
            GameStart.Instance.ui.slingDriftGamePlay.OnFailEv();
        }
    }
}
