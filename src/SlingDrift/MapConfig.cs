/*
 * Asset holding a level layout as parallel arrays, with one slot per track piece, read by index
 * through the getters. LondingMap reads every array at each index below MapInfo.Length, so all
 * arrays must be at least that long. The getters do no bounds checking, so an out-of-range index
 * throws IndexOutOfRangeException.
 */
using UnityEngine;

namespace SlingDrift {
    public class MapConfig : ScriptableObject {
        [Header("关卡地图的信息")]
        public Vector3[] MapInfo;//地图对象pos
        public Vector3[] MapRotationInfo;//对象的方向
        public string[] MapObjectNames;//地图对象名字
        public string[] MapObjectTags;//地图对象Tag
        /// <summary>
        /// Each entry must be the name of a TarckType member, because LondingMap converts it with
        /// Enum.Parse.
        /// </summary>
        public string[] MapArrayCurveTags;//地图对象Tag

        /// <summary>
        /// Copied per piece into CurveTarget.isY and CurveTarget.isZ.
        /// </summary>
        public bool[] MapObjectisY;
        public bool[] MapObjectisZ;
        /// <summary>
        /// 当前保存物体的位置
        /// </summary>
        public Vector3 GetMapPointInfo(int x) {
            return MapInfo[x];
        }
        /// <summary>
        /// 当前保存物体的方向
        /// </summary>
        public Vector3 GetMapRotationInfo(int x) {
            return MapRotationInfo[x];
        }
        /// <summary>
        /// 当前保存物体的Name
        /// </summary>
        public string GetMapObjectNames(int x) {
            return MapObjectNames[x];
        }
        /// <summary>
        /// 当前保存弯道的Tag
        /// </summary>
        public string GetMapArrayCurveTags(int x) {
            return MapArrayCurveTags[x];
        }
        /// <summary>
        /// 当前保存物体的Tag
        /// </summary>
        public string GetMapObjectTags(int x) {
            return MapObjectTags[x];
        }
        /// <summary>
        /// 当前保存弯道土物体的Y
        /// </summary>
        public bool GetMapObjectisY(int x) {
            return MapObjectisY[x];
        }
        /// <summary>
        /// 当前保存弯道土物体的Z
        /// </summary>
        public bool GetMapObjectisZ(int x) {
            return MapObjectisZ[x];
        }
    }
}
