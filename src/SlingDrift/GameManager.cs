/*
 * Builds a level's track piece by piece from pools of straights and 90, 180 and 360 degree curves
 * that are instantiated up front. Awake reads the saved level, turns its curve counts from the
 * Json lists into ranges of piece-type codes, and Initialize fills the pools and a bag of those
 * codes. Each pass of CreateMapIEnumerator waits until every pool budget is above two. CreateMap
 * then places the piece chosen on the previous pass, draws the next piece's kind and turn, and
 * gets its handover offset from GetInfoTempXY. State carries between passes: the pending piece,
 * its heading tag and type, and the running position, until a final straight gets the finish
 * plate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace SlingDrift
{
    /// <summary>
    /// 游戏主控制器
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Component taken from GameStart's object in Awake; Awake calls its OnAwake before it
        /// reads any of the static Json lists.
        /// </summary>
        private Json json;
        /// <summary>
        /// Index into the Json lists for the current level; Awake replaces an index past the
        /// configured levels with a random one.
        /// </summary>
        private int LevelNum;
        /// <summary>
        /// Curves placed so far in this map; CreateMap compares it with MapMaxShowNum after each
        /// counted curve.
        /// </summary>
        private int MapShowNum;
        [HideInInspector]
        public int MapMaxShowNum;
        [HideInInspector]
        public int Curve0Num;
        [HideInInspector]
        public int Curve90Num;
        [HideInInspector]
        public int Curve180Num;
        [HideInInspector]
        public int Curve360Num;
        [HideInInspector]
        public int ArrayTarcklongNum;
        private int ArrayTarcklongNumMax = 10;
        /// <summary>
        /// InfoV2 and InfoV3 hold the position and Euler rotation for the pending piece; InfoV2
        /// starts at (0,20), where the first straight is placed, and grows by each handover offset.
        /// </summary>
        private Vector2 InfoV2 = new Vector2(0, 20);
        private Vector3 InfoV3 = Vector3.zero;
        List<GameObject> ArrayCurve90 = new List<GameObject>();//0号尾部加长赛道（90度弯）
        List<GameObject> ArrayTempCurve90 = new List<GameObject>();//临时创建0号尾部加长赛道（90度弯）
        List<GameObject> ArrayCurveLong90 = new List<GameObject>();//2号尾部加长赛道（90度弯）

        List<GameObject> ArrayCurve180 = new List<GameObject>();//3号尾部加长赛道（180度弯）
        List<GameObject> ArrayCurve360 = new List<GameObject>();//4号尾部加长赛道（360度弯）
        List<GameObject> ArrayTarcklong = new List<GameObject>();//1号尾部加长赛道（平铺）
        /// <summary>
        /// Pool of ordinary straights; its first entry becomes the starting piece.
        /// </summary>
        List<GameObject> ArrayTarck = new List<GameObject>();
        private GameObject Tarck;
        private GameObject Curve90;
        /// <summary>
        /// The pending piece: chosen at the end of one CreateMap pass and placed at the start of
        /// the next, with its tag holding its exit heading.
        /// </summary>
        private GameObject TempGame;//临时判断赛道
        private GameObject finish;//游戏结束板
        /// <summary>
        /// Type of the pending piece; GetInfoTempXY switches on it, and Initialize sets it to
        /// TarckY for the starting straight.
        /// </summary>
        private TarckType tarckType;
        /// <summary>
        /// Type chosen for the piece after the pending one; CreateMap copies it into tarckType once
        /// the new pending piece is picked.
        /// </summary>
        private TarckType TargetType;
        private CameraColloder cameraColloder;
        /// <summary>
        /// Handover offset and rotation for the next piece, written only by SetPositionRotation;
        /// CreateMap clears the two offsets at the start of each draw.
        /// </summary>
        private float PositionX;
        private float PositionY;
        private float RotationX;
        private float RotationY;
        private float RotationZ;
        /// <summary>
        /// Ordinary straights since the last curve; at 1 or more a drawn straight code is swapped
        /// for a curve.
        /// </summary>
        private float TarckShowNum;
        /// <summary>
        /// Picks between two sets of turn rules in CreateMap; Initialize sets it to 0. With 0, 90s
        /// and 360s entered on an X heading always exit toward +Y, and a 180 code on a Y heading is
        /// served by a temporary 90. With 1, 90s from a Y heading exit toward +X and a 180 code on
        /// an X heading becomes a temporary 90.
        /// </summary>
        private float RangeDirection;
        /// <summary>
        /// True after a real 180 or a 360 is chosen, which turns a following 360 code into a 90.
        /// </summary>
        private bool isCurve180;
        /// <summary>
        /// False until the first draw, which is restricted to 90 and 180 codes.
        /// </summary>
        private bool isRCurve90;
        [HideInInspector]
        public List<int> TypeNum = new List<int>();
        /// <summary>
        /// Set when the counted curves reach MapMaxShowNum; the next draw is a forced straight, and
        /// the pass that places it attaches the finish plate.
        /// </summary>
        private bool isMapOver;
        /// <summary>
        /// Heading tag for the next piece; it starts as "+Y" to match the tag given to the starting
        /// straight.
        /// </summary>
        private string TempTag = "+Y";
        List<GameObject> ShowObjects = new List<GameObject>();//显示赛道
        /// <summary>
        /// Loop flag for CreateMapIEnumerator, separate from GameStart.Instance.isCreate.
        /// </summary>
        private bool isCreate = true;//判断是否生成地图
        /// <summary>
        /// Pool the pending piece was taken from; CreateMap compares the list reference, not its
        /// contents, to decide naming and counting.
        /// </summary>
        List<GameObject> TempArrays = new List<GameObject>();
        [HideInInspector]
        public int TarckInitMax = 15;//赛道生成数
        [HideInInspector]
        public int Curve90InitMax = 10;//90度弯生成数
        [HideInInspector]
        public int Curve180InitMax = 10;//180度弯生成数
        [HideInInspector]
        public int Curve360InitMax = 10;//360度弯生成数
        [HideInInspector]
        public int TempCurve90InitMax = 10;//临时90度弯生成数
        [HideInInspector]
        public int Curve90LongInitMax = 5;//长赛道90度转弯生成数
        [HideInInspector]
        public int TarcklongInitMax = 5;//长赛道直线程数
        /// <summary>
        /// 游戏管理器
        /// </summary>
        void Awake()
        {
            // GameStart's load step runs before anything else here reads GameStart.Instance fields
            // such as the prefabs used in Initialize.
            GameStart.Instance.InitLoad();
            // Zeroes the static counter shared by all CurveTarget pieces; SetTemp90Long saves and
            // restores this same value around its own use.
            CurveTarget.NumText = 0;
            json = GameStart.Instance.gameObject.GetComponent<Json>();
            json.OnAwake();
            GameStart.Instance.isCreate = true;
            GameStart.Instance.isUplevel = false;//不是从下一关进来的要改变值
            // PlayerPrefs.GetInt returns 0 when the key is missing, so a first run starts at index
            // 0 of the Json lists.
            LevelNum = PlayerPrefs.GetInt("SlingDriftLevel");
            // The length of Json._90 is treated as the number of configured levels; any saved
            // index at or past it is replaced by a random index from 27 to 39, since Random.Range
            // with ints excludes its upper bound.
            if (LevelNum >= Json._90.Count)//超出配置关卡后随机
            {
                LevelNum = Random.Range(27, 40);
            }
            // The same curve count goes to the UI's maximum, so the UI and the map end agree.
            MapMaxShowNum = Json.curve[LevelNum];
            GameStart.Instance.ui.CurveNumMax = Json.curve[LevelNum];
            // The four counts become cumulative bounds: codes below Curve0Num are straights, then
            // 90s up to Curve90Num, 180s up to Curve180Num and 360s up to Curve360Num. With 4, 2
            // and 1 configured curves the bounds are 7, 11, 13 and 14, so there are as many
            // straight codes as curve codes.
            Curve0Num = Json._90[LevelNum] + Json._180[LevelNum] + Json._360[LevelNum];
            Curve90Num = Json._90[LevelNum] + Curve0Num;
            Curve180Num = Json._180[LevelNum] + Curve90Num;
            Curve360Num = Json._360[LevelNum] + Curve180Num;
            // Initialize uses Curve360Num to fill the bag, so it has to run after these sums.
            Initialize();
        }
        /// <summary>
        /// 等赛道池可用再创建地图
        /// </summary>
        public IEnumerator CreateMapIEnumerator()
        {
            // isCreate is checked only at the top of each pass; CreateMap clears it on the pass
            // that places the finish plate, so the coroutine ends after that pass.
            while (isCreate)
            {
                // Each pass waits at least 0.1 s, so pieces appear at most about ten per second,
                // and then it stalls for as long as isPoolReady is false.
                yield return new WaitForSeconds(0.1f);
                yield return new WaitUntil(isPoolReady);
                CreateMap();
            }
        }
        /// <summary>
        /// 各赛道池剩余数量足够时返回真
        /// </summary>
        private bool isPoolReady()
        {
            // All seven budgets must be above 2. CreateMap lowers them as pieces are used, and
            // within this class only SetTemp90Long raises one (Curve360InitMax), so generation
            // waits while any budget is 2 or less.
            if (TarckInitMax > 2 && Curve90InitMax > 2 && Curve180InitMax > 2 && Curve360InitMax > 2 && TempCurve90InitMax > 2
                && Curve90LongInitMax > 2 && TarcklongInitMax > 2)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 初始化地图
        /// </summary>
        private void Initialize()
        {
            // The bag is filled only when it is empty, with each code once and in order; while it
            // stays in order a code equals its position, which the first draw in CreateMap relies
            // on.
            if (TypeNum.Count == 0)
            {
                for (int i = 0; i < Curve360Num; i++)
                {
                    TypeNum.Add(i);
                }
            }
            // RangeDirection 0 selects its set of turn rules in CreateMap, and TarckY is the type
            // of the starting straight that GetInfoTempXY reads on the first pass.
            RangeDirection = 0;
            tarckType = TarckType.TarckY;
            // Every pool is filled up front with its InitMax size; the temporary 90 pool is cloned
            // from the same Curve90 prefab as the ordinary 90 pool.
            InitObject(Curve90LongInitMax, GameStart.Instance.Curve90LongTemp, ArrayCurveLong90);
            InitObject(TarckInitMax, GameStart.Instance.Tarck, ArrayTarck);
            InitObject(Curve90InitMax, GameStart.Instance.Curve90, ArrayCurve90);
            InitObject(Curve180InitMax, GameStart.Instance.Curve180, ArrayCurve180);
            InitObject(Curve360InitMax, GameStart.Instance.Curve360, ArrayCurve360);
            InitObject(TempCurve90InitMax, GameStart.Instance.Curve90, ArrayTempCurve90);
            InitObject(TarcklongInitMax, GameStart.Instance.Tarcklong, ArrayTarcklong);
            // The first straight becomes the starting piece, tagged +Y to match TempTag and made
            // TempGame, so the first CreateMap pass places it at (0,20). ArrayTarck and
            // ArrayCurve90 must each hold at least one piece, or these indexers throw.
            Tarck = ArrayTarck[0];
            Curve90 = ArrayCurve90[0];
            Tarck.tag = "+Y";
            TempGame = Tarck;
            TempArrays = ArrayTarck;
            // The finish plate is made once and kept inactive under Prefabs until CreateMap
            // attaches it to the last piece.
            finish = Object.Instantiate(GameStart.Instance.Finish);
            finish.transform.parent = GameStart.Instance.Prefabs;
            finish.SetActive(false);

        }
        /// <summary>
        /// 初始化添加赛道
        /// </summary>

        public void InitObject(int Max, GameObject Game, List<GameObject> Games)
        {
            // Each copy gets its loop index appended to the clone's name, so copies from one
            // prefab get distinct names; a Max of zero or less adds nothing.
            for (int i = 0; i < Max; i++)
            {
                GameObject temp = GameObject.Instantiate(Game);
                temp.name = temp.name + i;
                temp.transform.parent = GameStart.Instance.Prefabs;
                // Copies start inactive. CreateMap activates them when it places them, but it
                // finds free ones by CurveTarget.isShow, not by their active state.
                temp.SetActive(false);
                Games.Add(temp);
            }
        }
        /// <summary>
        /// 游戏生成地图 
        /// 核心思想是获取当前赛道的位置信息，然后进入下一个全新的未显示的赛道，把赛道位置信息传给它
        /// </summary>
        private void CreateMap()
        {
            // TempGame is the piece chosen on the previous pass; it now goes to the running
            // position (a Vector2, so z is 0) with the rotation stored on that pass. On the first
            // pass this is the starting straight at (0,20) with no rotation.
            TempGame.transform.position = InfoV2;
            TempGame.transform.rotation = Quaternion.Euler(InfoV3);
            // Temporary 90s are clones of the same prefab as ordinary 90s, so this fixed name is
            // what tells a placed one apart.
            if (TempArrays == ArrayTempCurve90)//临时90度弯
            {
                TempGame.name = "TempCurve90()";
            }
            TempGame.transform.parent = GameStart.Instance.Tarcks;
            TempGame.SetActive(true);
            // isMapOver was set on an earlier pass that also forced a straight as the next piece,
            // so the plate goes onto that straight and nothing further is drawn.
            if (isMapOver)//地图创建结束
            {
                isCreate = false;
                TempGame.transform.parent = GameStart.Instance.Tarcks;
                finish.SetActive(true);//把结束板激活
                finish.transform.parent = TempGame.transform;//把结束板放在最后面
                // The plate sits 20 units along the piece's local Y axis: a +X piece takes it at
                // -20 with a 180 degree turn about Z, and every other heading takes it at +20 with
                // no turn.
                if (TempGame.tag == "+X")
                {
                    finish.transform.localPosition = new Vector3(0, -20, 0);
                    finish.transform.localRotation = Quaternion.Euler(0, 0, 180);//放置XY位置和方向
                }
                else
                {
                    finish.transform.localPosition = new Vector3(0, 20, 0);
                    finish.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }

                return;
            }
            // TempArrays still refers to the pool of the piece just placed, so only curves,
            // including temporary 90s, are counted, while ordinary and long straights are not.
            // With Json.curve at 3, the pass that places the third curve sets isMapOver.
            if (TempArrays != ArrayTarck && TempArrays != ArrayTarcklong)//修改赛道数
            {
                MapShowNum++;
                if (MapShowNum == MapMaxShowNum)
                {
                    isMapOver = true;
                }
            }

            // The CurveTarget gets the same angles used for the transform, because RotationX/Y/Z
            // have not changed since InfoV3 was built from them; isShow then marks the piece as
            // taken for the pool scan below.
            CurveTarget curveTarget = TempGame.GetComponent<CurveTarget>();
            curveTarget.X = RotationX;
            curveTarget.Y = RotationY;
            curveTarget.Z = RotationZ;
            curveTarget.GetRotation();
            curveTarget.isShow = true;//只让显示的赛道返回信息
            // Offsets are cleared so that a type and heading pair with no entry in GetInfoTempXY
            // gives a zero offset; the rotation values are not cleared and carry over.
            PositionX = 0;
            PositionY = 0;
            // index is the bag position that is removed after the draw, and pieceType is the code
            // whose range picks the kind of piece.
            int index = 0;
            int pieceType = 0;
            if (!isMapOver)
            {
                // The first draw is limited to bag positions Curve0Num..Curve180Num-1. The bag is
                // still in order then, so the first curve after the starting straight is a 90 or
                // 180; with bounds 7, 11 and 13 it is a code from 7 to 12.
                if (!isRCurve90)//第一个出现的90度弯
                {
                    isRCurve90 = true;
                    index = Random.Range(Curve0Num, Curve180Num);
                }
                else
                {
                    // Later draws take any remaining entry. If the bag were empty here,
                    // Random.Range(0,0) returns 0 and TypeNum[0] throws, so the map has to end
                    // before the bag runs out.
                    index = Random.Range(0, TypeNum.Count);
                }
                pieceType = TypeNum[index];
            }
            else
            {
                // Once the map is over, the next piece is forced to the last straight code, and
                // both counters are cleared so that neither the straight-streak swap nor the
                // long-straight rule below can replace it.
                TarckShowNum = 0;
                pieceType = Curve0Num - 1;
                ArrayTarcklongNum = 0;
            }
            // Direction 0 or 1 picks the left/right or down/up variant; the RangeDirection rules
            // below may override it.
            int Direction = Random.Range(0, 2);//产生左右偏移值
            // A straight code drawn right after an ordinary straight is swapped for the last 90
            // code or the last 180 code at even odds, so an ordinary straight is not followed by
            // another. The bag entry at index is still the one removed.
            if (TarckShowNum >= 1 && pieceType < Curve0Num)//判断直线数不能超过2，不然就出现90.180，360
            {
                int[] temps = { Curve90Num - 1, Curve180Num - 1 };
                pieceType = temps[Random.Range(0, temps.Length)];
            }
            // isCurve180 is left true by a real 180 or a 360, so a 360 code drawn next becomes the
            // last 90 code.
            if (isCurve180 && pieceType >= Curve180Num)//180度弯之后不能是360度弯
            {
                pieceType = Curve90Num - 1;
            }
            //生产赛道开始
            if (ArrayTarcklongNum == ArrayTarcklongNumMax)//判断是否该加载加长直道
            {
                TempArrays = ArrayTarcklong;//加载加长直道池里面的赛道
                TarcklongInitMax--;
                ArrayTarcklongNum = 0;
                // A straight keeps the heading: TempTag already equals the current piece's tag,
                // because the previous pass set that tag from TempTag, so only the axis chooses
                // the type.
                if (TempGame.tag == "+Y" || TempGame.tag == "-Y")
                {
                    TargetType = TarckType.ArrayTarcklongY;
                }
                else
                {
                    TargetType = TarckType.ArrayTarcklongX;
                    TempTag = TempGame.tag;
                }
            }
            else if (pieceType < Curve0Num)
            {
                // Records that an ordinary straight was chosen; each curve branch below sets this
                // back to 0.
                TarckShowNum++;
                TempArrays = ArrayTarck;
                TarckInitMax--;
                if (TempGame.tag == "+Y" || TempGame.tag == "-Y")
                {
                    TargetType = TarckType.TarckY;
                }
                else
                {
                    TargetType = TarckType.TarckX;
                    TempTag = TempGame.tag;
                }
            }
            else if (pieceType < Curve90Num)
            {
                // A 90 turns the heading a quarter: from +Y, Direction 0 goes to -X and 1 to +X;
                // from -Y, 0 goes to +X and 1 to -X. It counts toward the long-straight cadence
                // and ends the straight streak.
                isCurve180 = false;
                ArrayTarcklongNum++;
                TarckShowNum = 0;
                TempArrays = ArrayCurve90;//加载90度弯池
                Curve90InitMax--;
                if (TempGame.tag == "+Y" || TempGame.tag == "-Y")
                {
                    if (TempGame.tag == "+Y")
                    {
                        // With RangeDirection 1, a 90 entered going +Y always takes the right-hand
                        // piece and exits toward +X.
                        if (RangeDirection == 1)
                        {
                            Direction = 1;
                        }
                        if (Direction == 0)
                        {
                            TempTag = "-X";
                            TargetType = TarckType.ArrayCurve90YLeft;
                        }
                        else
                        {
                            TempTag = "+X";
                            TargetType = TarckType.ArrayCurve90YRight;
                        }
                    }
                    else if (TempGame.tag == "-Y")
                    {
                        // With RangeDirection 1, a 90 entered going -Y is forced to Direction 0,
                        // which also exits toward +X.
                        if (RangeDirection == 1)
                        {
                            Direction = 0;
                        }
                        if (Direction == 0)
                        {
                            TempTag = "+X";
                            TargetType = TarckType.ArrayCurve90YLeft;
                        }
                        else
                        {
                            TempTag = "-X";
                            TargetType = TarckType.ArrayCurve90YRight;
                        }
                    }
                }
                else
                {
                    // On an X heading, RangeDirection 0 forces Direction 1, so the curve exits
                    // toward +Y; the -Y exit is used only when RangeDirection is 1 and Direction
                    // comes up 0.
                    if (RangeDirection == 0)
                    {
                        Direction = 1;
                    }
                    if (Direction == 0)
                    {
                        TempTag = "-Y";
                        TargetType = TarckType.ArrayCurve90XDown;
                    }
                    else
                    {
                        TempTag = "+Y";
                        TargetType = TarckType.ArrayCurve90XUP;
                    }
                }
            }
            else if (pieceType < Curve180Num)
            {
                // A 180 code counts toward the long-straight cadence and ends the straight streak
                // like any curve, but the heading and RangeDirection decide which piece is
                // actually used.
                isCurve180 = true;
                ArrayTarcklongNum++;
                TarckShowNum = 0;
                TempArrays = ArrayCurve180;
                if (TempGame.tag == "+Y" || TempGame.tag == "-Y")
                {
                    // On a Y heading with RangeDirection 0, the 180 code is served by a temporary
                    // 90 that turns a quarter like an ordinary 90 with the random Direction;
                    // isCurve180 is cleared because no 180 was placed.
                    if (RangeDirection == 0)
                    {
                        TempArrays = ArrayTempCurve90;
                        TempCurve90InitMax--;
                        isCurve180 = false;
                        if (TempGame.tag == "+Y")
                        {
                            if (Direction == 0)
                            {
                                TempTag = "-X";
                                TargetType = TarckType.ArrayCurve90YLeft;
                            }
                            else
                            {
                                TempTag = "+X";
                                TargetType = TarckType.ArrayCurve90YRight;
                            }
                        }
                        else if (TempGame.tag == "-Y")
                        {
                            if (Direction == 0)
                            {
                                TempTag = "+X";
                                TargetType = TarckType.ArrayCurve90YLeft;
                            }
                            else
                            {
                                TempTag = "-X";
                                TargetType = TarckType.ArrayCurve90YRight;
                            }
                        }
                    }
                    else
                    {
                        // With RangeDirection 1 the Direction choice is then overridden: from +Y
                        // the right-hand 180 is used and from -Y the left-hand one, and the
                        // heading reverses along Y.
                        if (Direction == 0)
                        {
                            TargetType = TarckType.ArrayCurve180YLeft;
                        }
                        else
                        {
                            TargetType = TarckType.ArrayCurve180YRight;
                        }
                        if (TempGame.tag == "+Y")
                        {
                            TempTag = "-Y";
                            if (RangeDirection == 1)
                            {
                                TargetType = TarckType.ArrayCurve180YRight;
                            }
                        }
                        else if (TempGame.tag == "-Y")
                        {
                            TempTag = "+Y";
                            if (RangeDirection == 1)
                            {
                                TargetType = TarckType.ArrayCurve180YLeft;
                            }
                        }
                    }
                }
                else
                {
                    // Only this X-heading path lowers Curve180InitMax; the Y-heading path lowers
                    // TempCurve90InitMax, and only when it uses a temporary 90.
                    Curve180InitMax--;
                    // RangeDirection 0 fixes Direction at 0, so the piece is ArrayCurve180YUP and
                    // the X heading reverses, +X to -X or -X to +X.
                    if (RangeDirection == 0)
                    {
                        Direction = 0;
                        if (Direction == 0)
                        {
                            TargetType = TarckType.ArrayCurve180YUP;
                        }
                        else
                        {
                            TargetType = TarckType.ArrayCurve180YDown;
                        }
                        if (TempGame.tag == "+X")
                        {
                            TempTag = "-X";
                        }
                        else if (TempGame.tag == "-X")
                        {
                            TempTag = "+X";
                        }
                    }
                    // With RangeDirection 1 an X heading gets a temporary 90 toward -Y or +Y by
                    // Direction; TempArrays changes, but isCurve180 stays true.
                    if (RangeDirection == 1)
                    {
                        TempArrays = ArrayTempCurve90;
                        if (Direction == 0)
                        {
                            TempTag = "-Y";
                            TargetType = TarckType.ArrayCurve90XDown;
                        }
                        else
                        {
                            TempTag = "+Y";
                            TargetType = TarckType.ArrayCurve90XUP;
                        }
                    }
                }
            }
            else if (pieceType < Curve360Num)
            {
                // A 360 also sets isCurve180, so the next piece cannot be another 360, and it
                // always leaves on the axis perpendicular to its entry.
                isCurve180 = true;
                ArrayTarcklongNum++;
                TarckShowNum = 0;
                TempArrays = ArrayCurve360;
                Curve360InitMax--;
                if (TempGame.tag == "+Y" || TempGame.tag == "-Y")
                {
                    // From a Y heading, Direction 0 (left) leaves +Y toward -X and -Y toward +X,
                    // and Direction 1 (right) leaves +Y toward +X and -Y toward -X; RangeDirection
                    // 1 forces the right-hand piece.
                    if (RangeDirection == 1)
                    {
                        Direction = 1;
                    }
                    if (Direction == 0)
                    {
                        TargetType = TarckType.ArrayCurve360YLeft;
                        if (TempGame.tag == "+Y")
                        {
                            TempTag = "-X";
                        }
                        else if (TempGame.tag == "-Y")
                        {
                            TempTag = "+X";
                        }
                    }
                    else
                    {
                        TargetType = TarckType.ArrayCurve360YRight;
                        if (TempGame.tag == "+Y")
                        {
                            TempTag = "+X";
                        }
                        else if (TempGame.tag == "-Y")
                        {
                            TempTag = "-X";
                        }
                    }
                }
                else if (TempGame.tag == "+X" || TempGame.tag == "-X")
                {
                    // From an X heading the exit is -Y for the down piece and +Y for the up piece,
                    // whichever way X pointed; RangeDirection 0 forces the up piece.
                    if (RangeDirection == 0)
                    {
                        Direction = 1;
                    }
                    if (Direction == 0)
                    {
                        TargetType = TarckType.ArrayCurve360YDown;
                        if (TempGame.tag == "+X")
                        {
                            TempTag = "-Y";
                        }
                        else if (TempGame.tag == "-X")
                        {
                            TempTag = "-Y";
                        }
                    }
                    else
                    {
                        TargetType = TarckType.ArrayCurve360YUP;
                        if (TempGame.tag == "-X")
                        {
                            TempTag = "+Y";
                        }
                        else if (TempGame.tag == "+X")
                        {
                            TempTag = "+Y";
                        }
                    }
                }
            }
            //生成赛道结束
            if (TypeNum.Count != 0)
            {
                TypeNum.RemoveAt(index);
            }
            // The flags come from the placed piece's rotation read back through localEulerAngles
            // (0 to 360), so 180 or 270 counts as flipped; Unity may return an equivalent Euler
            // triple that differs from the one passed in. GetInfoTempXY uses isFlippedY to mirror
            // the side offset for pieces whose exit side depends on how they were turned.
            bool isFlippedX = false;
            bool isFlippedY = false;
            if (TempGame.transform.localEulerAngles.x >= 90)//X=90
            {
                isFlippedX = true;
            }
            if (TempGame.transform.localEulerAngles.y >= 90)//Y=90
            {
                isFlippedY = true;
            }
            // GetInfoTempXY uses the placed piece's type (tarckType), its exit heading
            // (TempGame.tag) and the next piece's type, and leaves the next piece's offset and
            // rotation in PositionX/Y and RotationX/Y/Z.
            GetInfoTempXY(TargetType, TempGame.tag, isFlippedY, isFlippedX);//TempXy代表坐标位置
            // Worked pass: the starting straight (TarckY, +Y) at (0,20) followed by a right 90
            // gives offset (0,4.25) and no rotation, so the 90 is placed at (0,24.25). If a
            // straight follows it, the +X entry for ArrayCurve90YRight gives (10.9,6.64) with Z
            // 90, placing that straight at (10.9,30.89).
            InfoV2 = new Vector2(InfoV2.x + PositionX, InfoV2.y + PositionY);
            InfoV3 = new Vector3(RotationX, RotationY, RotationZ);
            // The first pool entry whose CurveTarget.isShow is false becomes the pending piece; if
            // every entry is shown, TempGame is not replaced and stays the piece just placed.
            foreach (GameObject item in TempArrays)//遍历池子查找未显示赛道
            {
                if (!item.GetComponent<CurveTarget>().isShow)
                {
                    TempGame = item;
                    break;
                }
            }
            // tarckType now describes the pending piece, which is what the next pass's
            // GetInfoTempXY switches on.
            tarckType = TargetType;
            TempGame.GetComponent<CurveTarget>().tarckType = TargetType;
            TempGame.GetComponent<CurveTarget>().name = TempGame.name;
            // Jd is read before the next pass applies InfoV3, so it holds the Y angle the pooled
            // piece has now, not the angle it is placed with.
            TempGame.GetComponent<CurveTarget>().Jd = TempGame.transform.localEulerAngles.y.ToString();
            // The pending piece's tag is its exit heading, which the next pass reads to choose
            // turns and offsets.
            TempGame.tag = TempTag;
        }
        /// <summary>
        /// 判断TempXY
        /// </summary>
        private void GetInfoTempXY(TarckType targetType, string Tag, bool isFlippedY, bool isFlippedX)
        {
            // The outer switch is on the field tarckType (the piece already placed), not on the
            // targetType parameter. Tag is that piece's exit heading, and targetType selects the
            // entry for the piece that follows. Any combination without an entry leaves the zeroed
            // offset and the previous rotation.
            switch (tarckType)
            {
                // After a long straight the next piece starts 23 units further along Y, or 43 for
                // a 360, with the sign following the heading.
                case TarckType.ArrayTarcklongY:
                    if (Tag == "+Y")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckY:
                                SetPositionRotation(0, 23, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve90YLeft:
                                // The left-hand 90 differs from the right-hand one only by a 180
                                // degree turn about Y, which flips the side it curves toward in
                                // the XY plane.
                                SetPositionRotation(0, 23, 0, 180, 0);
                                break;
                            case TarckType.ArrayCurve90YRight:
                                SetPositionRotation(0, 23, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve180YLeft:
                                // A Z rotation of 270 turns a 180 piece so that it opens along the
                                // Y heading; the left/right pair again differs by 180 about Y.
                                SetPositionRotation(0, 23, 0, 180, 270);
                                break;
                            case TarckType.ArrayCurve180YRight:
                                SetPositionRotation(0, 23, 0, 0, 270);
                                break;
                            case TarckType.ArrayCurve360YLeft:
                                SetPositionRotation(0, 43, 180, 0, 180);
                                break;
                            case TarckType.ArrayCurve360YRight:
                                SetPositionRotation(0, 43, 180, 180, 180);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (Tag == "-Y")
                    {
                        // The -Y table reuses the +Y offsets with the sign flipped, and most curve
                        // entries add a 180 turn about X so the piece faces down.
                        switch (targetType)
                        {
                            case TarckType.TarckY:
                                SetPositionRotation(0, -23, 0, 0, 0);
                                break;
                            case TarckType.TarckX:
                                SetPositionRotation(0, -23, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve90YLeft:
                                SetPositionRotation(0, -23, 180, 0, 0);
                                break;
                            case TarckType.ArrayCurve90YRight:
                                SetPositionRotation(0, -23, 180, 180, 0);
                                break;
                            case TarckType.ArrayCurve180YLeft:
                                SetPositionRotation(0, -23, 180, 0, 270);
                                break;
                            case TarckType.ArrayCurve180YRight:
                                SetPositionRotation(0, -23, 180, 180, 270);
                                break;
                            case TarckType.ArrayCurve360YLeft:
                                SetPositionRotation(0, -23, 0, 180, 180);
                                break;
                            case TarckType.ArrayCurve360YRight:
                                SetPositionRotation(0, -23, 0, 0, 180);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // The X-axis long-straight tables mirror the Y ones, with offsets along X and a
                // base Z rotation of 90, which lays a Y-aligned piece along X.
                case TarckType.ArrayTarcklongX:
                    if (Tag == "+X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(23, 0, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(23, 0, 0, 180, 90);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(23, 0, 180, 180, 90);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(23, 0, 0, 0, 180);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(23, 0, 180, 0, 180);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                // A 360 after a long straight along X starts 43.22 away instead of
                                // the 43 used along Y.
                                SetPositionRotation(43.22f, 0, 0, 180, 90);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(43.22f, 0, 180, 180, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (Tag == "-X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(-23, 0, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(-23, 0, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(-23, 0, 180, 0, 90);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(-23, 0, 0, 180, 180);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(-23, 0, 180, 180, 180);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                SetPositionRotation(-43.22f, 0, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(-43.22f, 0, 180, 0, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // An ordinary straight hands over 4.25 units along its heading to any following
                // piece except a 360, which starts 22.98 away.
                case TarckType.TarckY:
                    if (Tag == "+Y")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckY:
                                SetPositionRotation(0, 4.25f, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve90YLeft:
                                SetPositionRotation(0, 4.25f, 0, 180, 0);
                                break;
                            case TarckType.ArrayCurve90YRight:
                                SetPositionRotation(0, 4.25f, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve180YLeft:
                                SetPositionRotation(0, 4.25f, 0, 180, 270);
                                break;
                            case TarckType.ArrayCurve180YRight:
                                SetPositionRotation(0, 4.25f, 0, 0, 270);
                                break;
                            case TarckType.ArrayCurve360YLeft:
                                SetPositionRotation(0, 22.98f, 180, 0, 180);
                                break;
                            case TarckType.ArrayCurve360YRight:
                                SetPositionRotation(0, 22.98f, 180, 180, 180);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (Tag == "-Y")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckY:
                                SetPositionRotation(0, -4.25f, 0, 0, 0);
                                break;
                            case TarckType.TarckX:
                                SetPositionRotation(0, -4.25f, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve90YLeft:
                                SetPositionRotation(0, -4.25f, 180, 0, 0);
                                break;
                            case TarckType.ArrayCurve90YRight:
                                SetPositionRotation(0, -4.25f, 180, 180, 0);
                                break;
                            case TarckType.ArrayCurve180YLeft:
                                SetPositionRotation(0, -4.25f, 180, 0, 270);
                                break;
                            case TarckType.ArrayCurve180YRight:
                                SetPositionRotation(0, -4.25f, 180, 180, 270);
                                break;
                            case TarckType.ArrayCurve360YLeft:
                                SetPositionRotation(0, -22.98f, 0, 180, 180);
                                break;
                            case TarckType.ArrayCurve360YRight:
                                SetPositionRotation(0, -22.98f, 0, 0, 180);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // Same handover distances as the Y straight, along X, with the base Z rotation of
                // 90 for straights and 90s.
                case TarckType.TarckX:
                    if (Tag == "+X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(4.25f, 0, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(4.25f, 0, 0, 180, 90);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(4.25f, 0, 180, 180, 90);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(4.25f, 0, 0, 0, 180);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(4.25f, 0, 180, 0, 180);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                SetPositionRotation(22.98f, 0, 0, 180, 90);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(22.98f, 0, 180, 180, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (Tag == "-X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(-4.25f, 0, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(-4.25f, 0, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(-4.25f, 0, 180, 0, 90);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(-4.25f, 0, 0, 180, 180);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(-4.25f, 0, 180, 180, 180);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                SetPositionRotation(-22.98f, 0, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(-22.98f, 0, 180, 0, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // A 90's exit sits 10.9 across and 6.64 along its entry axis. A left 90 entered
                // going -Y (tag +X) hands over at (10.9,-6.64), and one entered going +Y (tag -X)
                // at (-10.9,6.64). A 360 starts at 29.60 across, and a long straight at 28.91.
                case TarckType.ArrayCurve90YLeft:
                    if (Tag == "+X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(10.9f, -6.64f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(10.9f, -6.64f, 180, 0, 270);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(10.9f, -6.64f, 0, 0, 270);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(10.9f, -6.64f, 180, 180, 0);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(10.9f, -6.64f, 0, 180, 0);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                SetPositionRotation(29.60f, -6.65f, 0, 180, 90);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(29.60f, -6.65f, 180, 180, 90);
                                break;
                            case TarckType.ArrayTarcklongX:
                                SetPositionRotation(28.91f, -6.64f, 0, 0, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (Tag == "-X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(-10.9f, 6.64f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(-10.9f, 6.64f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(-10.9f, 6.64f, 180, 0, 90);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(-10.9f, 6.64f, 180, 0, 0);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(-10.9f, 6.64f, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                SetPositionRotation(-29.60f, 6.65f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(-29.60f, 6.65f, 180, 0, 90);
                                break;
                            case TarckType.ArrayTarcklongX:
                                SetPositionRotation(-28.91f, 6.64f, 0, 0, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // For the right-hand 90 the along-axis sign follows the entry instead: entered
                // going +Y (tag +X) it hands over at (10.9,6.64), and entered going -Y (tag -X) at
                // (-10.9,-6.64).
                case TarckType.ArrayCurve90YRight:
                    if (Tag == "+X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(10.9f, 6.64f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(10.9f, 6.64f, 180, 0, 270);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(10.9f, 6.64f, 0, 0, 270);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(10.9f, 6.64f, 180, 180, 0);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(10.9f, 6.64f, 0, 180, 0);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                SetPositionRotation(29.60f, 6.65f, 0, 180, 90);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(29.60f, 6.65f, 180, 180, 90);
                                break;
                            case TarckType.ArrayTarcklongX:
                                SetPositionRotation(28.91f, 6.64f, 0, 0, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (Tag == "-X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(-10.9f, -6.64f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(-10.9f, -6.64f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(-10.9f, -6.64f, 180, 0, 90);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(-10.9f, -6.64f, 180, 0, 0);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(-10.9f, -6.64f, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                SetPositionRotation(-29.60f, -6.65f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(-29.60f, -6.65f, 180, 0, 90);
                                break;
                            case TarckType.ArrayTarcklongX:
                                SetPositionRotation(-28.91f, -6.64f, 0, 0, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // An up-turning 90 exits toward +Y, and whether it was entered going +X or -X
                // shows only in its Y rotation: the +X entries place it with Y 180 and the -X
                // entries with Y 0. isFlippedY tells them apart to choose the +6.64 or -6.64 side
                // offset, with 10.9 up for most pieces, 29.6 for a 360 and 28.91 for a long
                // straight.
                case TarckType.ArrayCurve90XUP:
                    if (!isFlippedY)
                    {
                        if (Tag == "+Y")
                        {
                            switch (targetType)
                            {
                                case TarckType.TarckY:
                                    SetPositionRotation(-6.64f, 10.9f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayCurve90YLeft:
                                    SetPositionRotation(-6.64f, 10.9f, 0, 180, 0);
                                    break;
                                case TarckType.ArrayCurve90YRight:
                                    SetPositionRotation(-6.64f, 10.9f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayCurve180YLeft:
                                    SetPositionRotation(-6.64f, 10.9f, 0, 180, 270);
                                    break;
                                case TarckType.ArrayCurve180YRight:
                                    SetPositionRotation(-6.64f, 10.9f, 0, 0, 270);
                                    break;
                                case TarckType.ArrayCurve360YLeft:
                                    SetPositionRotation(-6.65f, 29.6f, 0, 180, 0);
                                    break;
                                case TarckType.ArrayCurve360YRight:
                                    SetPositionRotation(-6.65f, 29.6f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayTarcklongY:
                                    SetPositionRotation(-6.64f, 28.91f, 0, 0, 0);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else if (isFlippedY)
                    {
                        if (Tag == "+Y")
                        {
                            switch (targetType)
                            {
                                case TarckType.TarckY:
                                    SetPositionRotation(6.64f, 10.9f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayCurve90YLeft:
                                    SetPositionRotation(6.64f, 10.9f, 0, 180, 0);
                                    break;
                                case TarckType.ArrayCurve90YRight:
                                    SetPositionRotation(6.64f, 10.9f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayCurve180YLeft:
                                    SetPositionRotation(6.64f, 10.9f, 0, 180, 270);
                                    break;
                                case TarckType.ArrayCurve180YRight:
                                    SetPositionRotation(6.64f, 10.9f, 0, 0, 270);
                                    break;
                                case TarckType.ArrayCurve360YLeft:
                                    SetPositionRotation(6.65f, 29.6f, 0, 180, 0);
                                    break;
                                case TarckType.ArrayCurve360YRight:
                                    SetPositionRotation(6.65f, 29.6f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayTarcklongY:
                                    SetPositionRotation(6.64f, 28.91f, 0, 0, 0);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                // A down-turning 90 exits toward -Y, and only the -Y heading has entries; here
                // isFlippedY true gives -6.64 and false gives +6.64, with 10.9 down for most
                // pieces and 29.6 or 28.91 for a 360 or long straight.
                case TarckType.ArrayCurve90XDown:
                    if (isFlippedY)
                    {
                        if (Tag == "-Y")
                        {
                            switch (targetType)
                            {
                                case TarckType.TarckY:
                                    SetPositionRotation(-6.64f, -10.9f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayCurve90YLeft:
                                    SetPositionRotation(-6.64f, -10.9f, 0, 180, 180);
                                    break;
                                case TarckType.ArrayCurve90YRight:
                                    SetPositionRotation(-6.64f, -10.9f, 0, 0, 180);
                                    break;
                                case TarckType.ArrayCurve180YLeft:
                                    SetPositionRotation(-6.64f, -10.9f, 180, 0, 270);
                                    break;
                                case TarckType.ArrayCurve180YRight:
                                    SetPositionRotation(-6.64f, -10.9f, 180, 180, 270);
                                    break;
                                case TarckType.ArrayCurve360YLeft:
                                    SetPositionRotation(-6.65f, -29.6f, 0, -180, -180);
                                    break;
                                case TarckType.ArrayCurve360YRight:
                                    SetPositionRotation(-6.65f, -29.6f, 0, 0, -180);
                                    break;
                                case TarckType.ArrayTarcklongY:
                                    SetPositionRotation(-6.64f, -28.91f, 0, 0, 0);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    else if (!isFlippedY)
                    {
                        if (Tag == "-Y")
                        {
                            switch (targetType)
                            {
                                case TarckType.TarckY:
                                    SetPositionRotation(6.64f, -10.9f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayCurve90YLeft:
                                    SetPositionRotation(6.64f, -10.9f, 0, 180, 180);
                                    break;
                                case TarckType.ArrayCurve90YRight:
                                    SetPositionRotation(6.64f, -10.9f, 0, 0, 180);
                                    break;
                                case TarckType.ArrayCurve180YLeft:
                                    SetPositionRotation(6.64f, -10.9f, 180, 0, 270);
                                    break;
                                case TarckType.ArrayCurve180YRight:
                                    SetPositionRotation(6.64f, -10.9f, 180, 180, 270);
                                    break;
                                case TarckType.ArrayCurve360YLeft:
                                    SetPositionRotation(6.65f, -29.6f, -180, 0, 0);
                                    break;
                                case TarckType.ArrayCurve360YRight:
                                    SetPositionRotation(6.65f, -29.6f, -180, 180, 0);
                                    break;
                                case TarckType.ArrayTarcklongY:
                                    SetPositionRotation(6.64f, -28.91f, 0, 0, 0);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                // A 180 placed as YUP reverses an X heading and rises 9.1; the next piece starts
                // 4.25 along the new heading, 22.97 for a 360 and 23.36 for a long straight.
                case TarckType.ArrayCurve180YUP:
                    if (Tag == "+X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(4.25f, 9.1f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(4.25f, 9.1f, 0, 180, 90);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(4.25f, 9.1f, 180, 180, 90);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(4.25f, 9.1f, 180, 180, 0);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(4.25f, 9.1f, 0, 180, 0);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                SetPositionRotation(22.97f, 9.1f, 180, 0, 270);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(22.97f, 9.1f, 0, 0, 270);
                                break;
                            case TarckType.ArrayTarcklongX:
                                SetPositionRotation(23.36f, 9.1f, 0, 0, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (Tag == "-X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(-4.25f, 9.1f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(-4.25f, 9.1f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(-4.25f, 9.1f, 180, 0, 90);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(-4.25f, 9.1f, 180, 0, 0);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(-4.25f, 9.1f, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                SetPositionRotation(-22.97f, 9.1f, 180, 180, 270);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(-22.97f, 9.1f, 0, 180, 270);
                                break;
                            case TarckType.ArrayTarcklongX:
                                SetPositionRotation(-23.36f, 9.1f, 0, 0, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // The down-going 180 table follows YUP with -9.1 in Y and the same along-axis
                // distances for each heading.
                case TarckType.ArrayCurve180YDown:
                    if (Tag == "-X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(-4.25f, -9.1f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(-4.25f, -9.1f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(-4.25f, -9.1f, 180, 0, 90);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(4.25f, -9.1f, 180, 0, 0);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(-4.25f, -9.1f, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                SetPositionRotation(-22.97f, -9.1f, 180, 180, 270);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(-22.97f, -9.1f, 0, 180, 270);
                                break;
                            case TarckType.ArrayTarcklongX:
                                SetPositionRotation(-23.36f, -9.1f, 0, 0, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (Tag == "+X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(4.25f, -9.1f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(4.25f, -9.1f, 0, 180, 90);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(4.25f, -9.1f, 180, 180, 90);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(4.25f, -9.1f, 180, 180, 0);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(4.25f, -9.1f, 0, 180, 0);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                SetPositionRotation(22.97f, -9.1f, 180, 0, 270);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(22.97f, -9.1f, 0, 0, 270);
                                break;
                            case TarckType.ArrayTarcklongX:
                                SetPositionRotation(23.36f, -9.1f, 0, 0, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // A Y-axis 180 reverses the heading and shifts 9.1 sideways, with 4.25 along the
                // new heading for most pieces. For the left-hand piece the shift is -9.1 when
                // leaving toward -Y and +9.1 when leaving toward +Y; a 360 starts 22.97 along and
                // a long straight 23.36.
                case TarckType.ArrayCurve180YLeft:
                    if (Tag == "-Y")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckY:
                                SetPositionRotation(-9.1f, -4.25f, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve90YLeft:
                                SetPositionRotation(-9.1f, -4.25f, 0, 180, 180);
                                break;
                            case TarckType.ArrayCurve90YRight:
                                SetPositionRotation(-9.1f, -4.25f, 0, 0, 180);
                                break;
                            case TarckType.ArrayCurve180YLeft:
                                SetPositionRotation(-9.1f, -4.25f, 0, 180, 90);
                                break;
                            case TarckType.ArrayCurve180YRight:
                                SetPositionRotation(-9.1f, -4.25f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve360YLeft:
                                SetPositionRotation(-9.1f, -22.97f, 0, 180, 180);
                                break;
                            case TarckType.ArrayCurve360YRight:
                                SetPositionRotation(-9.1f, -22.97f, 0, 0, 180);
                                break;
                            case TarckType.ArrayTarcklongY:
                                SetPositionRotation(-9.1f, -23.36f, 0, 0, 0);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (Tag == "+Y")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckY:
                                SetPositionRotation(9.1f, 4.25f, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve90YLeft:
                                SetPositionRotation(9.1f, 4.25f, 0, 180, 0);
                                break;
                            case TarckType.ArrayCurve90YRight:
                                SetPositionRotation(9.1f, 4.25f, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve180YLeft:
                                SetPositionRotation(9.1f, 4.25f, 0, 180, 270);
                                break;
                            case TarckType.ArrayCurve180YRight:
                                SetPositionRotation(9.1f, 4.25f, 0, 0, 270);
                                break;
                            case TarckType.ArrayCurve360YLeft:
                                SetPositionRotation(9.1f, 22.97f, 0, 180, 0);
                                break;
                            case TarckType.ArrayCurve360YRight:
                                SetPositionRotation(9.1f, 22.97f, 0, 0, 0);
                                break;
                            case TarckType.ArrayTarcklongY:
                                SetPositionRotation(9.1f, 23.36f, 0, 0, 0);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // The right-hand 180 shifts to the opposite side: +9.1 when leaving toward -Y and
                // -9.1 when leaving toward +Y, with the same along-axis distances.
                case TarckType.ArrayCurve180YRight:
                    if (Tag == "-Y")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckY:
                                SetPositionRotation(9.1f, -4.25f, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve90YLeft:
                                SetPositionRotation(9.1f, -4.25f, 0, 180, 180);
                                break;
                            case TarckType.ArrayCurve90YRight:
                                SetPositionRotation(9.1f, -4.25f, 0, 0, 180);
                                break;
                            case TarckType.ArrayCurve180YLeft:
                                SetPositionRotation(9.1f, -4.25f, 0, 180, 90);
                                break;
                            case TarckType.ArrayCurve180YRight:
                                SetPositionRotation(9.1f, -4.25f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve360YLeft:
                                SetPositionRotation(9.1f, -22.97f, 180, 0, 0);
                                break;
                            case TarckType.ArrayCurve360YRight:
                                SetPositionRotation(9.1f, -22.97f, 180, 180, 0);
                                break;
                            case TarckType.ArrayTarcklongY:
                                SetPositionRotation(9.1f, -23.36f, 0, 0, 0);
                                break;
                            default:
                                break;
                        }
                    }
                    if (Tag == "+Y")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckY:
                                SetPositionRotation(-9.1f, 4.25f, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve90YLeft:
                                SetPositionRotation(-9.1f, 4.25f, 0, 180, 0);
                                break;
                            case TarckType.ArrayCurve90YRight:
                                SetPositionRotation(-9.1f, 4.25f, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve180YLeft:
                                SetPositionRotation(-9.1f, 4.25f, 0, 180, 270);
                                break;
                            case TarckType.ArrayCurve180YRight:
                                SetPositionRotation(-9.1f, 4.25f, 0, 0, 270);
                                break;
                            case TarckType.ArrayCurve360YLeft:
                                SetPositionRotation(-9.1f, 22.97f, 0, 180, 0);
                                break;
                            case TarckType.ArrayCurve360YRight:
                                SetPositionRotation(-9.1f, 22.97f, 0, 0, 0);
                                break;
                            case TarckType.ArrayTarcklongY:
                                SetPositionRotation(-9.1f, 23.36f, 0, 0, 0);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // After a 360 that exits toward +Y, the next piece sits 14.89 further up and 14.95
                // to one side; a 360 sits 33.51 up and a long straight 35.24. isFlippedY picks the
                // side, and the 180 entries take the side opposite the others.
                case TarckType.ArrayCurve360YUP:
                    if (Tag == "+Y")
                    {
                        if (!isFlippedY)
                        {
                            switch (targetType)
                            {
                                case TarckType.TarckY:
                                    SetPositionRotation(14.95f, 14.89f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayCurve90YLeft:
                                    SetPositionRotation(14.95f, 14.89f, 0, 180, 0);
                                    break;
                                case TarckType.ArrayCurve90YRight:
                                    SetPositionRotation(14.95f, 14.89f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayCurve180YLeft:
                                    SetPositionRotation(-14.95f, 14.89f, 0, 180, 270);
                                    break;
                                case TarckType.ArrayCurve180YRight:
                                    SetPositionRotation(-14.95f, 14.89f, 0, 0, 270);
                                    break;
                                case TarckType.ArrayCurve360YLeft:
                                    SetPositionRotation(14.95f, 33.51f, 0, 180, 0);
                                    break;
                                case TarckType.ArrayCurve360YRight:
                                    SetPositionRotation(14.95f, 33.51f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayTarcklongY:
                                    SetPositionRotation(14.95f, 35.24f, 0, 0, 0);
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if (isFlippedY)
                        {
                            switch (targetType)
                            {
                                case TarckType.TarckY:
                                    SetPositionRotation(-14.95f, 14.89f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayCurve90YLeft:
                                    SetPositionRotation(-14.95f, 14.89f, 0, 180, 0);
                                    break;
                                case TarckType.ArrayCurve90YRight:
                                    SetPositionRotation(-14.95f, 14.89f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayCurve180YLeft:
                                    SetPositionRotation(14.95f, 14.89f, 0, 180, 270);
                                    break;
                                case TarckType.ArrayCurve180YRight:
                                    SetPositionRotation(14.95f, 14.89f, 0, 0, 270);
                                    break;
                                case TarckType.ArrayCurve360YLeft:
                                    SetPositionRotation(-14.95f, 33.51f, 0, 180, 0);
                                    break;
                                case TarckType.ArrayCurve360YRight:
                                    SetPositionRotation(-14.95f, 33.51f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayTarcklongY:
                                    SetPositionRotation(-14.95f, 35.24f, 0, 0, 0);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                // Only the -Y exit has entries. The flipped case hands over at (-14.95,14.89) and
                // the unflipped case at (8.05,-8) for most pieces, while a long straight goes to
                // -39.24 in Y either way.
                case TarckType.ArrayCurve360YDown:
                    if (Tag == "-Y")
                    {
                        if (isFlippedY)
                        {
                            switch (targetType)
                            {
                                case TarckType.TarckY:
                                    SetPositionRotation(-14.95f, 14.89f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayCurve90YLeft:
                                    SetPositionRotation(-14.95f, 14.89f, 180, 0, 0);
                                    break;
                                case TarckType.ArrayCurve90YRight:
                                    SetPositionRotation(-14.95f, 14.89f, 180, 180, 0);
                                    break;
                                case TarckType.ArrayCurve180YLeft:
                                    SetPositionRotation(-14.95f, 14.89f, 180, 0, 270);
                                    break;
                                case TarckType.ArrayCurve180YRight:
                                    SetPositionRotation(-14.95f, 14.89f, 180, 180, 270);
                                    break;
                                case TarckType.ArrayCurve360YLeft:
                                    SetPositionRotation(-14.95f, 14.89f, 180, 0, 0);
                                    break;
                                case TarckType.ArrayCurve360YRight:
                                    SetPositionRotation(-14.95f, 14.89f, 180, 180, 0);
                                    break;
                                case TarckType.ArrayTarcklongY:
                                    SetPositionRotation(-8.05f, -39.24f, 0, 0, 0);
                                    break;
                                default:
                                    break;
                            }
                        }
                        if (!isFlippedY)
                        {
                            switch (targetType)
                            {
                                case TarckType.TarckY:
                                    SetPositionRotation(8.05f, -8f, 0, 0, 0);
                                    break;
                                case TarckType.ArrayCurve90YLeft:
                                    SetPositionRotation(8.05f, -8f, 180, 0, 0);
                                    break;
                                case TarckType.ArrayCurve90YRight:
                                    SetPositionRotation(8.05f, -8f, 180, 180, 0);
                                    break;
                                case TarckType.ArrayCurve180YLeft:
                                    SetPositionRotation(8.05f, -8f, 180, 0, 270);
                                    break;
                                case TarckType.ArrayCurve180YRight:
                                    SetPositionRotation(8.05f, -8f, 180, 180, 270);
                                    break;
                                case TarckType.ArrayCurve360YLeft:
                                    SetPositionRotation(8.05f, -8f, 180, 0, 0);
                                    break;
                                case TarckType.ArrayCurve360YRight:
                                    SetPositionRotation(8.05f, -8f, 180, 180, 0);
                                    break;
                                case TarckType.ArrayTarcklongY:
                                    SetPositionRotation(8.05f, -39.24f, 0, 0, 0);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    break;
                // After a left 360 leaving along X, the -X exit hands over at (-14.89,-14.95) for
                // straights and 90s, and the +X exit at (8,-8.05) for most pieces; the
                // long-straight entries use -35.24 along X.
                case TarckType.ArrayCurve360YLeft:
                    if (Tag == "-X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(-14.89f, -14.95f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(-14.89f, -14.95f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(-14.89f, -14.95f, 180, 0, 90);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(-14.95f, -14.95f, 180, 0, 0);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(-14.95f, -14.95f, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(33.58f, 22.98f, 180, 0, 90);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                SetPositionRotation(-33.58f, -14.95f, 0, 0, 90);
                                break;
                            case TarckType.ArrayTarcklongX:
                                SetPositionRotation(-35.24f, -14.95f, 0, 0, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (Tag == "+X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(8f, -8.05f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(8f, -8.05f, 0, 180, 90);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(8f, -8.05f, 180, 180, 90);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(8f, -8.05f, 180, 180, 0);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(8f, -8.05f, 0, 180, 0);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(8f, 8.05f, 180, 180, 90);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                SetPositionRotation(8f, 8.05f, 0, 180, 90);
                                break;
                            case TarckType.ArrayTarcklongX:
                                SetPositionRotation(-35.24f, 14.95f, 0, 0, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                // After a right 360, the +X exit hands over at (14.89,-14.95) for most pieces,
                // with 33.58 for a following 360 and 35.24 for a long straight; the -X exit uses
                // (-8,-8.05) for everything but the long straight.
                case TarckType.ArrayCurve360YRight:
                    if (Tag == "+X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(14.89f, -14.95f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(14.89f, -14.95f, 0, 180, 90);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(14.89f, -14.95f, 180, 180, 90);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(14.89f, -14.95f, 0, 0, 180);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(14.89f, -14.95f, 180, 0, 180);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(33.58f, -14.89f, 0, 0, 270);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                SetPositionRotation(33.58f, -14.89f, 180, 0, 270);
                                break;
                            case TarckType.ArrayTarcklongX:
                                SetPositionRotation(35.24f, -14.95f, 0, 0, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (Tag == "-X")
                    {
                        switch (targetType)
                        {
                            case TarckType.TarckX:
                                SetPositionRotation(-8f, -8.05f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XUP:
                                SetPositionRotation(-8f, -8.05f, 0, 0, 90);
                                break;
                            case TarckType.ArrayCurve90XDown:
                                SetPositionRotation(-8f, -8.05f, 180, 0, 90);
                                break;
                            case TarckType.ArrayCurve180YDown:
                                SetPositionRotation(-8f, -8.05f, 180, 0, 0);
                                break;
                            case TarckType.ArrayCurve180YUP:
                                SetPositionRotation(-8f, -8.05f, 0, 0, 0);
                                break;
                            case TarckType.ArrayCurve360YDown:
                                SetPositionRotation(-8f, -8.05f, 180, 0, 90);
                                break;
                            case TarckType.ArrayCurve360YUP:
                                SetPositionRotation(-8f, -8.05f, 0, 0, 90);
                                break;
                            case TarckType.ArrayTarcklongX:
                                SetPositionRotation(35.24f, 14.95f, 0, 0, 90);
                                break;
                            default:
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 设置位置偏移和角度
        /// </summary>
        private void SetPositionRotation(float _PositionX, float _PositionY, float _RotationX, float _RotationY, float _RotationZ)
        {
            // All five values are overwritten together. CreateMap adds the position pair to InfoV2
            // at once, and keeps the rotation for InfoV3 and for the next piece's CurveTarget
            // angles.
            PositionX = _PositionX; PositionY = _PositionY;
            RotationX = _RotationX; RotationY = _RotationY; RotationZ = _RotationZ;
        }
        /// <summary>
        /// 设置临时90度弯 的长赛道
        /// </summary>
        public void SetTemp90Long(Vector3 _Point, Vector3 _Rotation, string _Tag, TarckType tarckType, string NumText)
        {
            // One unit is returned to the 360 budget and one taken from the long-90 budget, which
            // affects isPoolReady's gate.
            Curve360InitMax++;
            Curve90LongInitMax--;
            // Unlike CreateMap, which looks for isShow being false, this scan takes the first
            // inactive piece in the long-90 pool. If none is inactive, nothing is placed, though
            // the two budgets above have already changed.
            foreach (var item in ArrayCurveLong90)
            {
                if (!item.activeSelf)
                {
                    CurveTarget curveTarget = item.GetComponent<CurveTarget>();
                    item.tag = _Tag;
                    TarckType targetType = TarckType.ArrayCurve90XUP;//临时赋值避免报错没有实际意义
                    // The given type must be one of the four 360 types to map onto the matching 90
                    // type; any other type keeps the ArrayCurve90XUP placeholder.
                    switch (tarckType)
                    {
                        //获取上一个赛道的方位信息
                        case TarckType.ArrayCurve360YLeft:
                            targetType = TarckType.ArrayCurve90YLeft;
                            break;
                        case TarckType.ArrayCurve360YRight:
                            targetType = TarckType.ArrayCurve90YRight;
                            break;
                        case TarckType.ArrayCurve360YDown:
                            targetType = TarckType.ArrayCurve90XDown;
                            break;
                        case TarckType.ArrayCurve360YUP:
                            targetType = TarckType.ArrayCurve90XUP;
                            break;
                        default:
                            break;
                    }
                    // The static CurveTarget.NumText is saved, set to one below the parsed NumText
                    // for GetRotation and activation, and then restored, so later pieces see the
                    // earlier value. int.Parse throws on text that is not a whole number.
                    int savedNumText = CurveTarget.NumText;
                    curveTarget.tarckType = targetType;
                    item.transform.position = _Point;//因为已经知道现在想要的方位，所以使用transform直接给
                    curveTarget.X = _Rotation.x;//把现在的角度算XYZ值再复制给临时90度弯
                    curveTarget.Y = _Rotation.y;
                    curveTarget.Z = _Rotation.z;
                    // The same angles go to both the CurveTarget and the transform, so the values
                    // GetRotation works from match the piece's actual rotation.
                    item.transform.rotation = Quaternion.Euler(_Rotation);
                    CurveTarget.NumText = int.Parse(NumText) - 1;
                    curveTarget.GetRotation();//计算复制对临时90度弯进行设置
                    // The piece is parented under Tarcks, as CreateMap does for placed pieces,
                    // before it is activated.
                    item.transform.parent = GameStart.Instance.Tarcks;
                    item.SetActive(true);//设置激活
                    CurveTarget.NumText = savedNumText;
                    // Only one piece is placed per call.
                    break;
                }
            }

        }


    }
}
