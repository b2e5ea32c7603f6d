using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SlingDrift
{
    /// <summary>
    /// The car, on the object named "Player". While isStart it drives forward along its heading;
    /// holding the button inside a curve swings it round the curve's pivot, and releasing leaves
    /// the curve on the heading Curve gave it. Curve, CurveTarget, ExistRotate and UI set the state.
    /// </summary>
    public class Move : MonoBehaviour
    {
        [HideInInspector]
        public bool isStart;
        public float Speed = 10f;//速度（单位每秒）
        public float eulerAngle = 1.5f;//绕弯角度（度每帧）
        [HideInInspector]
        public float InfoeulerAngle;//记录的绕弯角度
        private float InfoSpeed;//记录的速度
        [HideInInspector]
        public bool isRight;//顺时针绕弯
        [HideInInspector]
        public float TargetEulerAngle;//出弯方向
        [HideInInspector]
        public bool isRecordRotate;//是否允许旋转
        [HideInInspector]
        public GameObject RotateTarget;
        [HideInInspector]
        public GameObject Target;//弯道中心
        [HideInInspector]
        public bool TempisLeaveTarget;//已离开弯道，松手即出弯
        [HideInInspector]
        public bool isLeaveTarget;//已出弯
        [HideInInspector]
        public bool isMouseDown;
        [HideInInspector]
        public bool isExistRotate;//在出弯区松手
        [HideInInspector]
        public bool isTranslate;//车身回正中
        [HideInInspector]
        public bool isTarcklong;
        [HideInInspector]
        public bool isTarcklongY;//加长直道锁定x
        [HideInInspector]
        public float TarcklongXY;
        public GameObject PlayerSprite;
        // The drift trail's tail colours: a drift goes one step hotter every DriftStep frames.
        public List<Color> ArrayDrifts = new List<Color>();
        [HideInInspector]
        public int ArrayTempZsNum;//当前拖尾颜色
        [HideInInspector]
        public int ColorsNumMax = -1;//已上色的拖尾颜色，-1 重新上色
        public List<GameObject> ArrayNums = new List<GameObject>();//弯道数字池
        [HideInInspector]
        public TrailRenderer TempTrail;//当前漂移拖尾
        [HideInInspector]
        public Transform ResurrectionPoints;
        [HideInInspector]
        public GameObject ResurrectionNum;
        private const int DriftStep = 20;
        private int DriftFrames;

        private void Awake()
        {
            OnInitSA();
        }

        private void Start()
        {
            ChangeSling();
        }

        private void Update()
        {
            isMouseDown = Input.GetMouseButton(0);
            if (!isStart) { return; }
            if (isMouseDown && isRecordRotate && !isLeaveTarget)
            {
                // Same sign as Curve's RotateObject: clockwise when isRight.
                transform.RotateAround(Target.transform.position, Vector3.forward, (isRight ? -1 : 1) * eulerAngle);
                OnDrift();
            }
            else
            {
                transform.position += transform.up * Speed * Time.deltaTime;
                if (isTarcklong)
                {
                    var p = transform.position;
                    transform.position = isTarcklongY ? new Vector3(TarcklongXY, p.y, p.z) : new Vector3(p.x, TarcklongXY, p.z);
                }
                if (GameStart.BrakeAudio.isPlaying) { GameStart.BrakeAudio.Stop(); }
                if ((TempisLeaveTarget || isExistRotate) && !isMouseDown) { LeaveTarget(); }
                if (isTranslate)
                {
                    PlayerSprite.transform.localRotation = Quaternion.Lerp(PlayerSprite.transform.localRotation, Quaternion.identity, 0.15f);
                    if (Quaternion.Angle(PlayerSprite.transform.localRotation, Quaternion.identity) < 1f) { isTranslate = false; }
                }
            }
            if (TempTrail != null && ColorsNumMax != ArrayTempZsNum)
            {
                ColorsNumMax = ArrayTempZsNum;
                TempTrail.endColor = ArrayDrifts[ArrayTempZsNum];
            }
        }

        /// <summary>
        /// A frame of drifting: the first one lays a new trail (the last one fades), the brake
        /// sounds, the sprite leans into the turn and the trail grows hotter.
        /// </summary>
        private void OnDrift()
        {
            if (DriftFrames == 0)
            {
                if (TempTrail != null) { StartCoroutine(TrailsDestroy(TempTrail, 1f)); }
                TempTrail = Instantiate(GameStart.Instance.Effect_tuowei, transform);
                ColorsNumMax = -1;
            }
            DriftFrames++;
            if (DriftFrames % DriftStep == 0 && ArrayTempZsNum < ArrayDrifts.Count - 1) { ArrayTempZsNum++; }
            if (!GameStart.BrakeAudio.isPlaying) { GameStart.BrakeAudio.Play(); }
            PlayerSprite.transform.localRotation = Quaternion.Lerp(PlayerSprite.transform.localRotation, Quaternion.Euler(0, 0, (isRight ? -1 : 1) * 30f), 0.15f);
        }

        /// <summary>
        /// Leaves the curve once: heads TargetEulerAngle and drives on; the curve counts as passed
        /// (its number label coloured, the slider moved) unless it already was.
        /// </summary>
        public void LeaveTarget()
        {
            if (isLeaveTarget) { return; }
            isLeaveTarget = true;
            isRecordRotate = false;
            TempisLeaveTarget = false;
            isExistRotate = false;
            isTranslate = true;
            DriftFrames = 0;
            transform.eulerAngles = new Vector3(0, 0, TargetEulerAngle);
            var label = Target.GetComponent<Curve>().NumOjb;
            if (label != null && label.activeSelf && !label.GetComponent<NumTextMesh>().isColor)
            {
                label.GetComponent<NumTextMesh>().OnRenew();
                GameStart.Instance.ui.SliderNum();
            }
        }

        /// <summary>Restores the recorded speed and turn, so a straight's boost starts from them.</summary>
        public void AlterSpeed()
        {
            Speed = InfoSpeed;
            eulerAngle = InfoeulerAngle;
        }

        /// <summary>Records the present speed and turn.</summary>
        public void OnInitSA()
        {
            InfoSpeed = Speed;
            InfoeulerAngle = eulerAngle;
        }

        /// <summary>Out of any curve, as for a revive.</summary>
        public void OninitBool()
        {
            isRecordRotate = false;
            TempisLeaveTarget = false;
            isLeaveTarget = true;
            isExistRotate = false;
            isTranslate = false;
            DriftFrames = 0;
            ArrayTempZsNum = 0;
        }

        /// <summary>Detaches the trail from the car at once and destroys it after delay.</summary>
        public IEnumerator TrailsDestroy(TrailRenderer trail, float delay)
        {
            if (trail == null) { yield break; }
            if (trail == TempTrail) { TempTrail = null; }
            trail.transform.parent = null;
            yield return new WaitForSeconds(delay);
            Destroy(trail.gameObject);
        }

        /// <summary>Shows the vehicle saved under "SlingDriftSlingName" (the default one if none).</summary>
        public void ChangeSling()
        {
            string name = PlayerPrefs.GetString("SlingDriftSlingName");
            foreach (Sprite item in GameStart.Instance.initGrid.UiSprites)
            {
                if (item.name == name) { PlayerSprite.GetComponent<SpriteRenderer>().sprite = item; }
            }
        }
    }
}
