/*
 * Defines the track piece kinds and the per-piece behaviour of a pooled track piece. Awake caches
 * the piece's Collider-tagged children and gold children. OnEnable re-activates them and numbers
 * the piece when it sits under GameStart.Instance.Tarcks. Entering the trigger wins the level on a
 * Finish piece or boosts speed on a Tarcklong piece, and exiting undoes the boost. Exiting also
 * starts OffActive, which later returns the piece to GameStart.Instance.Prefabs and raises that
 * type's counter in gameManager. GetRotation turns the X, Y, Z angles into the isY and isZ flags
 * that Curve.OneulerAngle reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Curve.OneulerAngle has no case for TarckY or TarckX, so those kinds keep its defaults.
/// </summary>
public enum TarckType
{
    TarckY,
    TarckX,
    ArrayCurve90YLeft,
    ArrayCurve90YRight,
    ArrayCurve90XUP,
    ArrayCurve90XDown,
    ArrayCurve180YLeft,
    ArrayCurve180YRight,
    ArrayCurve180YDown,
    ArrayCurve180YUP,
    ArrayCurve360YLeft,
    ArrayCurve360YRight,
    ArrayCurve360YDown,
    ArrayCurve360YUP,
    ArrayTarcklongY,
    ArrayTarcklongX,
}

namespace SlingDrift
{
    public class CurveTarget : MonoBehaviour
    {
        public string Jd = string.Empty;
        public TarckType tarckType;
        /// <summary>
        /// isY and isZ are recomputed by GetRotation from X, Y and Z. isZ also chooses which axis a
        /// Tarcklong piece locks.
        /// </summary>
        public bool isY;
        public bool isZ;
        public bool isShow;
        public string YTxt;
        public string ZTxt;
        /// <summary>
        /// GetRotation compares these with ==, so they only match when they are exact whole-degree
        /// values such as 0, 90, 180, 270 or 360.
        /// </summary>
        public float X;
        public float Y;
        public float Z;
        /// <summary>
        /// Static, so one count is shared by every CurveTarget and keeps rising from piece to
        /// piece.
        /// </summary>
        public static int NumText = 0;
        private List<GameObject> ArrayOverCollider = new List<GameObject>();
        private List<GameObject> ArrayGolds = new List<GameObject>();
        static Dictionary<string, int> bt;
        /// <summary>
        /// Passing true includes inactive children and this object itself, so children switched off
        /// during play can still be found and re-activated in OnEnable.
        /// </summary>
        private void Awake()
        {
            Transform[] child = GetComponentsInChildren<Transform>(true);
            foreach (Transform item in child)
            {
                if (item.tag == "Collider") { ArrayOverCollider.Add(item.gameObject); }
                if (item.GetComponent<Gold>() != null) { ArrayGolds.Add(item.gameObject); }
            }
        }
        private void OnEnable()
        {
            // A piece enabled while parked under GameStart.Instance.Prefabs is not numbered.
            if (transform.parent == GameStart.Instance.Tarcks) { OnNum(); }
            foreach (var item in ArrayOverCollider)
            {
                item.gameObject.SetActive(true);
                // Disarms the outer Over colliders. Curve.OnTriggerEnter2D arms them once the
                // player enters a Curve360.
                if (item.name == "GameObjectColliderOuter1" || item.name == "GameObjectColliderOuter0")
                {
                    item.GetComponent<Over>().isCollider = false;
                }
            }
            foreach (var item in ArrayGolds)
            {
                 item.SetActive(true);
            }
        }
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.name == "Player")
            {
                // isUplevel is set right after the win, so a second entry into Finish does not add
                // another level. PlayerPrefs.GetInt returns 0 for a missing key, so the first win
                // stores 1.
                if (transform.name.Split('(')[0] == "Finish"&&!GameStart.Instance.isUplevel)//最后一个终点胜利
                {
                    collision.GetComponent<Move>().isStart = false;
                    PlayerPrefs.SetInt("SlingDriftLevel", PlayerPrefs.GetInt("SlingDriftLevel") + 1);
                    GameStart.Instance.ui.slingDriftGamePlay.OnWinEv();
                    GameStart.Instance.isCreate = false;
                    GameStart.Instance.isUplevel = true;
                }
                else if (name.Split('(')[0] == "Tarcklong")//直轨道
                {
                    var m = collision.GetComponent<Move>();
                    // The 1.7 boost is applied after AlterSpeed, and OnTriggerExit2D divides by
                    // 1.7 again.
                    m.AlterSpeed();
                    m.Speed = m.Speed * 1.7f;
                    m.ColorsNumMax = -1;
                    m.isTranslate = false;
                    m.isTarcklong = true;
                    m.PlayerSprite.transform.parent = m.transform;
                    m.PlayerSprite.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    m.PlayerSprite.transform.localPosition = Vector3.zero;
                    m.isTranslate = false;
                    m.ArrayTempZsNum = m.ArrayDrifts.Count - 1;
                    GameStart.Instance.ui.Tx.SetActive(true);
                    GameObject.Find("Main Camera").GetComponent<CameraScript>().isSize = true;
                    // isZ locks the car to this piece's x (moving along Y). Otherwise the piece's
                    // y is stored.
                    if (isZ) { m.isTarcklongY = true; m.TarcklongXY = transform.position.x; }
                    else { m.isTarcklongY = false; m.TarcklongXY = transform.position.y; }
                    
                    GameStart.Instance.ui.ColorNum += 1;
                    GameStart.Instance.ui.isShowTx = true;
                }
            }
        }
        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.name == "Player")
            {
                if (name.Split('(')[0] == "Tarcklong")
                {
                    GameStart.Instance.ui.OffTx();
                    GameObject.Find("Main Camera").GetComponent<CameraScript>().isSize = false;
                    GameStart.Instance.move.Speed = GameStart.Instance.move.Speed / 1.7f;
                    // A leftover +1 applies only while the result stays under 12. For example, 17
                    // / 1.7 = 10, which becomes 11, but 11 is not raised to 12.
                    if (GameStart.Instance.move.Speed + 1 < 12)
                    {
                        GameStart.Instance.move.Speed += 1f;
                        GameStart.Instance.move.eulerAngle = GameStart.Instance.move.InfoeulerAngle + 0.21f;
                        GameStart.Instance.move.OnInitSA();
                    }
                    GameStart.Instance.move.isTarcklong = false;
                }
                // Started for every piece the player leaves, not only Tarcklong pieces.
                StartCoroutine(OffActive());
            }
        }
        /// <summary>
        /// The loop runs for WhileMax 5 down to 0, which is six passes. Each pass waits one second
        /// and then until GameStart.Instance.isCreate is true, so the piece stays at least six
        /// seconds. Nothing yields after SetActive(false), so the counter and reparent steps below
        /// still run in the same step.
        /// </summary>
        IEnumerator OffActive()
        {
            int WhileMax = 5;
            while (WhileMax>=0)
            {
                WhileMax--;
                yield return new WaitForSeconds(1f);
                yield return new WaitUntil(()=> {
                    return GameStart.Instance.isCreate;
                });
            }
            transform.gameObject.SetActive(false);
            // Returns one slot to the matching gameManager counter. Names not listed, such as
            // Finish, return none.
            switch (name.Split('(')[0])
            {
                case "Tarck":
                    GameStart.Instance.gameManager.TarckInitMax += 1;
                    break;
                case "Curve90":
                    GameStart.Instance.gameManager.Curve90InitMax += 1;
                    break;
                case "Curve180":
                    GameStart.Instance.gameManager.Curve180InitMax += 1;
                    break;
                case "Curve360":
                    GameStart.Instance.gameManager.Curve360InitMax += 1;
                    break;
                case "Curve90Long":
                    GameStart.Instance.gameManager.Curve90LongInitMax += 1;
                    break;
                case "Tarcklong":
                    GameStart.Instance.gameManager.TarcklongInitMax += 1;
                    break;
                case "TempCurve90":
                    GameStart.Instance.gameManager.TempCurve90InitMax += 1;
                    break;
            }
            transform.parent = GameStart.Instance.Prefabs;
            isShow = false;
            
        }
        /// <summary>
        /// Both flags are cleared first, so only the branch taken here decides them. For a Curve90
        /// variant, the exact pose (180, 0, 270) leaves both false. Any other pose sets isY when Y
        /// is 0 or 360 and isZ when Z is 0 or 360. For example, (0, 180, 0) gives isZ only.
        /// </summary>
        public void GetRotation()
        {
            isY = false;
            isZ = false;
            var curve = name.Split('(')[0];
            if (curve == "Curve90" || curve == "TempCurve90" || curve == "Curve90Long")
            {
                if (X == 180 && Y == 0 && Z == 270)
                {

                }
                else
                {
                    if (Y == 0 || Y == 360) { isY = true; }
                    if (Z == 0 || Z == 360) { isZ = true; }
                }
            }
            else
            {
                switch (curve)
                {
                    // Curve180 always sets isZ, and sets isY only for (180, 180, 180) or (0, 0,
                    // 0).
                    case "Curve180":
                        if ((X == 180 && Y == 180 && Z == 180)||(X==0&&Y==0&&Z==0)) { isY = true; }
                        isZ = true;
                        break;
                    case "Curve360":
                        // Curve360 never sets isZ, and sets isY for these three poses only.
                        if ((X == 0 && Y == 180 && Z == 90)|| (X == 180 && Y == 0 && Z == 270)|| (X == 0 && Y == 180 && Z == 0)) { isY = true; }
                        break;
                    case "Tarcklong":
                        if (Z == 0) { isZ = true; }
                        break;//直轨道
                }
            }
        }
        /// <summary>
        /// Takes the first inactive object from Move.ArrayNums and raises NumText. It hands the
        /// object to the child Curve as NumOjb, then parents it under NumObject: centred with z
        /// kept, scale 1 and full alpha. The break limits this to one number per piece. If none is
        /// inactive, the piece shows no number.
        /// </summary>
        private void OnNum()
        {
            if (transform.Find("NumObject") != null)
            {
                var numObject = transform.Find("NumObject").gameObject;
                foreach (var item in GameStart.Instance.Player.GetComponent<Move>().ArrayNums)
                {
                    if (!item.activeSelf)
                    {
                        NumText++;
                        var textMesh = item.GetComponent<TextMesh>();
                        transform.Find("Curve").GetComponent<Curve>().NumOjb = item;
                        item.transform.parent = numObject.transform;
                        textMesh.text = NumText.ToString();
                        item.transform.localPosition = new Vector3(0, 0, item.transform.localPosition.z);
                        item.transform.localScale = new Vector3(1, 1, 1);
                        textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 1);
                        item.SetActive(true);
                        break;
                    }
                }
            }
            if (name.Split('(')[0] == "Tarcklong")
            {
                // The Jsd child faces 180 degrees for tags "+Y" and "-X", and 0 for all other
                // tags.
                if(transform.tag == "+Y" || transform.tag == "-X")
                {
                    transform.Find("Jsd").transform.localRotation = Quaternion.Euler(0, 0, 180);
                }
                else
                {
                    transform.Find("Jsd").transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
                var Golds = transform.Find("Gold").GetComponentsInChildren<Gold>();
                foreach (var item in Golds)
                {
                    item.gameObject.SetActive(true);
                }
            }
        }
    }
}
