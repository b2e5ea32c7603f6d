/*
 * Runs one curve pivot that the player car latches onto. OnEnable caches the child effects and the
 * shared Player and Move from GameStart.Instance, then resets the rotate point for reuse. When the
 * player enters the trigger, OnTriggerEnter2D hands this pivot, its rotate point and a direction
 * and target angle (from OneulerAngle) to Move, and turns on rotation. While the left button is
 * held within 6.5 units, Update stretches the rope and lightning from pivot to player; otherwise
 * it hides them. On exit, Move is marked as leaving and LeaveTarget runs if the button is already
 * up.
 */
using System.Reflection;
using UnityEngine;

namespace SlingDrift
{
    public class Curve : MonoBehaviour
    {
        /// <summary>
        /// Player, PlayerObject and Rope are filled together in OnEnable, and only while Player is
        /// still null, so setting Player by hand skips that whole caching block.
        /// </summary>
        [HideInInspector]
        public GameObject Player;
        [HideInInspector]
        public GameObject RotateObject;
        [HideInInspector]
        public GameObject PlayerObject;
        /// <summary>
        /// Set by CurveTarget.OnNum to the number object shown on this piece, then passed to Move
        /// as ResurrectionNum when the player enters.
        /// </summary>
        [HideInInspector]
        public GameObject NumOjb;
        private SpriteRenderer Rope;
        private Vector2 RopeV2;
        int RotateSign = 1;
        private GameObject LightningTx;
        private GameObject LightningTxZx;
        private bool isDistance;
        private bool isRotate;
        private Move move;
        /// <summary>
        /// Only when assigned in the scene does entering this pivot replace Move's
        /// ResurrectionPoints and ResurrectionNum.
        /// </summary>
        public Transform ResurrectionPoints;
        private void Awake()
        {
        }
        /// <summary>
        /// Runs on every enable, including when a pooled piece comes back, so per-use state is
        /// reset here instead of in Awake.
        /// </summary>
        private void OnEnable()
        {
            LightningTx = transform.Find("Effect_shandian").gameObject;
            LightningTxZx = transform.Find("Effect_shandian/Effect_shandian_zhongxin").gameObject;
            GetComponent<PolygonCollider2D>().enabled = true;

            // isRotate is cleared so a reused piece does not spin before the player enters it
            // again. Split('(')[0] drops a suffix such as "(Clone)", so "Curve180(Clone)" matches
            // "Curve180". That parent puts the rotate point 4 units along local x; every other
            // parent puts it 4 units down local y.
            if (transform.Find("Rotate")!=null)
            {
                isRotate = false;
                RotateObject = transform.Find("Rotate").gameObject;
                if(transform.parent.name.Split('(')[0] == "Curve180")
                {
                    RotateObject.transform.localPosition = new Vector3(4,0,0);
                }
                else
                {
                    RotateObject.transform.localPosition = new Vector3(0, -4,0);
                }
            }
            if (Player == null)
            {
                Player = GameStart.Instance.Player;
                PlayerObject = Player.transform.Find("Sphere").gameObject;
                Rope = transform.Find("Rope").GetComponent<SpriteRenderer>();
                if (move == null)
                {
                    move = Player.GetComponent<Move>();
                }
            }
            // Curve360 sprites (6) and (7) get sorting orders 3 and 1 here. Entering the trigger
            // changes them to 1 and 0, and that is how the draw order is reset for the next use.
            if (transform.parent.name.Split('(')[0] == "Curve360")
            {
                transform.parent.transform.Find("New Sprite (6)").GetComponent<SpriteRenderer>().sortingOrder = 3;
                transform.parent.transform.Find("New Sprite (7)").GetComponent<SpriteRenderer>().sortingOrder = 1;
            }
        }
        private void Update()
        {
            // move is only assigned inside OnEnable's Player == null block, so this line relies on
            // OnEnable having run first.
            if (!GetComponent<SpriteRenderer>().enabled || !move.isStart) { return; }
            if (Player != null)
            {
                if (isRotate)
                {
                    // Orbits the rotate point around the pivot by eulerAngle each frame. RotateSign,
                    // which is +1 or -1, sets the direction and depends on move.isRight.
                    RotateObject.transform.RotateAround(transform.position, Vector3.forward, RotateSign * move.eulerAngle);//旋转
                }
                // The rope is drawn only while both hold: distance under 6.5 and the left button
                // down. Otherwise OffRope runs every frame.
                float distance = Vector2.Distance(transform.position, PlayerObject.transform.position);
                if (distance < 6.5f&&Input.GetMouseButton(0))
                {
                    if (!isDistance)
                    {
                        LightningTx.gameObject.SetActive(true);
                    }
                    RopeV2 = PlayerObject.transform.position - transform.position;
                    // Pointing the sprite's up axis along pivot-to-player and setting its height
                    // to the distance makes the rope span exactly from this pivot to the car.
                    Rope.transform.up = RopeV2;
                    Rope.size = new Vector2(Rope.size.x, distance);
                    // Width scales with distance / 3.5, so at 3.5 units the effect has scale 1 and
                    // at the 6.5 limit it is about 1.86. The centre effect copies the outer
                    // effect's y scale.
                    LightningTx.transform.localScale = new Vector2(distance / 3.5f, LightningTx.transform.localScale.y);
                    LightningTxZx.transform.localScale = new Vector2(distance / 3.5f, LightningTx.transform.localScale.y);
                    LightningTx.transform.up = RopeV2;
                }
                else
                {
                    OffRope();
                }
            }
        }
        /// <summary>
        /// Public, and also called every frame from Update whenever the player is out of range or
        /// the button is up.
        /// </summary>
        public void OffRope()
        {
            Rope.GetComponent<SpriteRenderer>().enabled = false;
            LightningTx.gameObject.SetActive(false);
        }
        /// <summary>
        /// Only the collider named "Player" counts, and only while this pivot's sprite is shown.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (!GetComponent<SpriteRenderer>().enabled) { return; }
            if (collision.name == "Player")
            {
                move.isRecordRotate = true;//是否允许旋转
                move.RotateTarget = RotateObject;//确定旋转对象
                move.Target = gameObject;
                move.TempisLeaveTarget = false;
                if (ResurrectionPoints!=null)
                {
                    GameStart.Instance.move.ResurrectionPoints = ResurrectionPoints;
                    GameStart.Instance.move.ResurrectionNum = NumOjb;
                }
                // This runs before RotateSign is read, because OneulerAngle sets move.isRight.
                OneulerAngle(transform.parent.gameObject,collision.gameObject);
                if (move.isRight) { RotateSign = -1; } else { RotateSign = 1; }
                isRotate = true;
                move.isLeaveTarget = false;
                // The player sprite is reparented under Move's transform and its local pose is
                // zeroed, so it lines up with the car again.
                move.PlayerSprite.transform.parent = move.transform;
                move.PlayerSprite.transform.localRotation = Quaternion.Euler(Vector3.zero);
                move.PlayerSprite.transform.localPosition = Vector3.zero;
                move.isTranslate = false;

                // For Curve360, the sprite order is flipped and the two outer Over colliders are
                // armed. CurveTarget.OnEnable disarms them again when the piece is reused.
                if (transform.parent.name.Split('(')[0] == "Curve360")
                {
                    transform.parent.transform.Find("New Sprite (6)").GetComponent<SpriteRenderer>().sortingOrder = 1;
                    transform.parent.transform.Find("New Sprite (7)").GetComponent<SpriteRenderer>().sortingOrder = 0;
                    transform.parent.transform.Find("GameObjectColliderOuter1").GetComponent<Over>().isCollider = true;
                    transform.parent.transform.Find("GameObjectColliderOuter0").GetComponent<Over>().isCollider = true;
                }
            } 
        }
        /// <summary>
        /// Leaving marks the target as left and resets ArrayTempZsNum. The actual release through
        /// LeaveTarget happens here only if the button is already up.
        /// </summary>
        private void OnTriggerExit2D(Collider2D collision)
        {
            if (!GetComponent<SpriteRenderer>().enabled) { return; }
            if (collision.name == "Player")
            {
                move.TempisLeaveTarget = true;
                move.ArrayTempZsNum = 0;
                if (!move.isMouseDown) { move.LeaveTarget(); }
            }
        }
        /// <summary>
        /// Picks Move.isRight and Move.TargetEulerAngle from the parent piece's tarckType and tag
        /// ("+X", "-X", "+Y" or "-Y"). A tag that a case does not test leaves the angle at 0.
        /// TarckY, TarckX and both long tracks give false and 0. For example, ArrayCurve90XUP with
        /// isY true and tag "+Y" gives isRight true and 360; with isY false it gives 0. piece is
        /// the parent here, so piece and transform.parent read the same CurveTarget.
        /// </summary>
        private void OneulerAngle(GameObject piece,GameObject collision)
        {
            bool isRight = false;//未处理的正反值
            int TargetEulerAngle = 0;//目标角度
            switch (piece.GetComponent<CurveTarget>().tarckType)
            {
                case TarckType.ArrayCurve90YLeft:
                    if (piece.tag == "+X") { TargetEulerAngle = 270; } else if (piece.tag == "-X") { TargetEulerAngle = 90; }
                    break;
                case TarckType.ArrayCurve90YRight:
                    if (piece.tag == "+X") { TargetEulerAngle = 270; } else if (piece.tag == "-X") { TargetEulerAngle = 90; }
                    isRight = true;
                    break;
                case TarckType.ArrayCurve90XUP:
                    if (transform.parent.GetComponent<CurveTarget>().isY) { isRight = true; }
                    if (piece.tag == "+Y") { if (isRight) { TargetEulerAngle = 360; } else { TargetEulerAngle = 0; } }
                    break;
                case TarckType.ArrayCurve90XDown:
                    if (piece.tag == "-Y") { TargetEulerAngle = 180; }
                    if (transform.parent.GetComponent<CurveTarget>().isY) { isRight = true; }
                    break;
                case TarckType.ArrayCurve180YLeft:
                    if (piece.tag == "-Y") { TargetEulerAngle = 180; } else if (piece.tag == "+Y") { TargetEulerAngle = 360; }
                    break;
                case TarckType.ArrayCurve180YRight:
                    if (piece.tag == "-Y") { TargetEulerAngle = 180; } else if (piece.tag == "+Y") { TargetEulerAngle = 360; }
                    isRight = true;
                    break;
                case TarckType.ArrayCurve180YDown:
                    if (piece.tag == "+X") { TargetEulerAngle = 270; } else if (piece.tag == "-X") { TargetEulerAngle = 90; }
                    // For this type the flag is the inverse of isZ: isZ true gives false, and isZ
                    // false gives true.
                    if (transform.parent.GetComponent<CurveTarget>().isZ) { isRight = false; } else { isRight = true; }
                    break;
                case TarckType.ArrayCurve180YUP:
                    if (piece.tag == "+X") { TargetEulerAngle = 270; } else if (piece.tag == "-X") { TargetEulerAngle = 90; }
                    if (transform.parent.GetComponent<CurveTarget>().isY) { isRight = true; }
                    break;
                case TarckType.ArrayCurve360YLeft:
                    if (piece.tag == "-X") { TargetEulerAngle = 90; } else if (piece.tag == "+X") { TargetEulerAngle = 270; }
                    isRight = true;
                    break;
                case TarckType.ArrayCurve360YRight:
                    if (piece.tag == "+X") { TargetEulerAngle = 270; } else if (piece.tag == "-X") { TargetEulerAngle = 90; }
                    break;
                case TarckType.ArrayCurve360YDown:
                    if (piece.tag == "-Y") { TargetEulerAngle = 180; }
                    if (transform.parent.GetComponent<CurveTarget>().isY) { isRight = false; } else { isRight = true; }
                    break;
                case TarckType.ArrayCurve360YUP:
                    if (transform.parent.GetComponent<CurveTarget>().isY) { isRight = true; }
                    if (piece.tag == "+Y") { TargetEulerAngle = 360; if (isRight) { TargetEulerAngle = 360; } else { TargetEulerAngle = 0;} }
                    break;
                case TarckType.ArrayTarcklongY://任何方向都允许
                    break;
                case TarckType.ArrayTarcklongX://任何方向都允许
                    break;
            }

            // Both values are written on every call, so values left from the previous pivot never
            // carry over.
            move.isRight = isRight;
            move.TargetEulerAngle = TargetEulerAngle;
        }
        /// <summary>
        /// Reads the local Euler angles by reflection. It takes the non-public rotationOrder
        /// property of Transform and passes it to the non-public GetLocalEulerAngles method, then
        /// casts the result to Vector3.
        /// </summary>
        public void GetRotation()
        {
            System.Type type = transform.GetType();
            PropertyInfo rotationOrderProp = type.GetProperty("rotationOrder", BindingFlags.NonPublic | BindingFlags.Instance);
            object rotationOrderValue = rotationOrderProp.GetValue(transform, null);
            MethodInfo getLocalEulerAnglesMI = type.GetMethod("GetLocalEulerAngles", BindingFlags.NonPublic | BindingFlags.Instance);
            object v3 = getLocalEulerAnglesMI.Invoke(transform, new object[] { rotationOrderValue });
            var v = (Vector3)v3;//旋转值
        }
    }
}
