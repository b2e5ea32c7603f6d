/*
 * Builds a level's track at Awake from a MapConfig asset. For each entry, it instantiates the
 * GameStart.Instance prefab chosen by the entry's name. It then places, rotates and tags the new
 * object, sets up its CurveTarget and parents it under GameStart.Instance.Tarcks. Curve pieces are
 * counted and the total is handed to GameStart.Instance.ui.CurveNumMax, and a finish line is
 * attached to the last piece. GameStart.Instance.InitLoad runs before any piece is spawned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SlingDrift {
    public class LondingMap : MonoBehaviour {
        /// <summary>
        /// Overwritten in Awake by Resources.Load, so any value set in the inspector is replaced at
        /// runtime.
        /// </summary>
        [SerializeField] private MapConfig mapConfig;
        public string _name;

        /// <summary>
        /// The config is loaded by a fixed name built from the number 25. Every MapConfig array is
        /// indexed with the same i, so each must be at least as long as MapInfo.
        /// </summary>
        private void Awake() {
            // ----弯道数量----初始化
            CurveTarget.NumText = 0;
            // ----地图配置名字----
            string stage = 25 + string.Empty;
            // Resources目录地图配置
            mapConfig = Resources.Load<MapConfig>( stage );
            // 加载地图
            GameStart.Instance.InitLoad();
            // 加载游戏地图物体
            GameObject tarckNew = null;
            // 弯道的数量
            int curveNum = 0;
            // --判断物体类别进行加载---
            for ( int i = 0; i < mapConfig.MapInfo.Length; i++ ) {
                // Text before the first '(' is compared, trimmed, so names like "Curve90 (3)" still
                // match their prefab.
                switch ( mapConfig.GetMapObjectNames( i ).Split('(')[0].Trim() ) {
                    // Only the three curve cases increment curveNum, so CurveNumMax counts curves
                    // and not straight pieces.
                    case "Curve90":
                        // 弯道的数量++
                        curveNum++;
                        // 生成
                        tarckNew = GameObject.Instantiate( GameStart.Instance.Curve90 );
                        break;
                    case "Curve180":
                        curveNum++;
                        tarckNew = GameObject.Instantiate( GameStart.Instance.Curve180 );
                        break;
                    case "Curve360":
                        curveNum++;
                        tarckNew = GameObject.Instantiate( GameStart.Instance.Curve360 );
                        break;
                    // Straight pieces ("Tarck", "Tarcklong") are spawned without being counted.
                    case "Tarck":
                        //生成
                        tarckNew = GameObject.Instantiate( GameStart.Instance.Tarck );
                        break;
                    case "Tarcklong":
                        //生成
                        tarckNew = GameObject.Instantiate( GameStart.Instance.Tarcklong );
                        break;
                    // Each entry's name is expected to match one of the cases above, because no
                    // new object is created here.
                    default:

                        break;
                }
                // 保存地图的实体
                tarckNew.transform.position = mapConfig.GetMapPointInfo( i );
                // 赋值物体的方向
                tarckNew.transform.rotation = Quaternion.Euler( mapConfig.GetMapRotationInfo( i ) );
                // 赋值物体Tag
                tarckNew.transform.tag = mapConfig.GetMapObjectTags( i );
                // 赋值赛道类型
                tarckNew.GetComponent<CurveTarget>().tarckType = (TarckType)System.Enum.Parse( typeof( TarckType ), mapConfig.GetMapArrayCurveTags( i ) );
                // 赋值弯道Y轴
                tarckNew.GetComponent<CurveTarget>().isY = mapConfig.GetMapObjectisY( i );
                // 赋值弯道Z轴
                tarckNew.GetComponent<CurveTarget>().isZ = mapConfig.GetMapObjectisZ( i );
                //保存物体到Tarcks
                tarckNew.transform.parent = GameStart.Instance.Tarcks;
                //显示物体
                tarckNew.SetActive( true );
                //生成结束线(最后一个保存的物体的父节点，添加结束标志)
                if ( i == mapConfig.MapInfo.Length - 1 )
                    OnFinish( tarckNew );
            }
            //赋值要完成弯道的数量
            GameStart.Instance.ui.CurveNumMax = curveNum;
        }

        private void Start() {

        }
        /// <summary>
        /// 生成终点线
        /// </summary>
        private void OnFinish( GameObject FinishObject ) {
            //生成
            GameObject FinishObjectNew = GameObject.Instantiate( GameStart.Instance.Finish );
            //保存
            FinishObjectNew.transform.parent = FinishObject.transform;
            // The finish line sits at the last piece's origin, and its local rotation depends on
            // that piece's tag.
            FinishObjectNew.transform.localPosition = Vector3.zero;
            // "+X" turns it 180 degrees about Z, while "-X" and "+Y" reset it to zero. Any other
            // tag keeps the rotation it had after being parented, since setting parent preserves
            // world rotation.
            switch ( FinishObject.tag ) {
                case "+X":
                    FinishObjectNew.transform.localRotation = Quaternion.Euler( 0, 0, 180 );
                    break;
                case "-X":
                    FinishObjectNew.transform.localRotation = Quaternion.Euler( 0, 0, 0 );
                    break;
                case "+Y":
                    FinishObjectNew.transform.localRotation = Quaternion.Euler( 0, 0, 0 );
                    break;
                default:
                    break;
            }
        }
        private void Update() {

        }
    }
}
