using UnityEngine;

namespace SlingDrift
{
    /// <summary>
    /// Only the type of GameManager's unused cameraColloder field; nothing calls a member of it.
    /// </summary>
    public class CameraColloder : MonoBehaviour
    {
    }
}
