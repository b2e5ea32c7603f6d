using UnityEngine;

namespace SlingDrift
{
    /// <summary>
    /// On "Main Camera": keeps the car in the middle of the view, and looks wider while isSize is
    /// set (on a long straight), easing back after it.
    /// </summary>
    public class CameraScript : MonoBehaviour
    {
        [HideInInspector]
        public bool isSize;
        private Camera MainCamera;
        private float Size;

        private void Awake()
        {
            MainCamera = GetComponent<Camera>();
            Size = MainCamera.orthographicSize;
        }

        private void Update()
        {
            var Point = GameStart.Instance.Player.transform.position;
            transform.position = new Vector3(Point.x, Point.y, transform.position.z);
            // A third wider on the straight; moving 2*deltaTime of the way a frame eases it in and out.
            MainCamera.orthographicSize = Mathf.Lerp(MainCamera.orthographicSize, isSize ? Size * 1.3f : Size, 2f * Time.deltaTime);
        }
    }
}
