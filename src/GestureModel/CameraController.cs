using UnityEngine;

namespace GestureModel
{
    /// <summary>
    /// Holds the battle's scene camera.
    /// </summary>
    public class CameraController : LitFramework.Singleton.SingletonMono<CameraController>
    {
        /// <summary>
        /// The orthographic camera over the card area.
        /// </summary>
        public Camera sCamera;
    }
}
