// Stand-in for UnityEngine.Camera (Unity engine): an orthographic camera looking along +z from its position (its rotation is ignored); Camera.main is the first live camera tagged "MainCamera".
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> s_Cameras = new List<Camera>();

        /// <summary>
        /// Defaults to true in this stub, while a new Unity camera is perspective. Setting it to
        /// false changes nothing here, because both conversions below always use orthographic math.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public static Camera main
        {
            get
            {
                s_Cameras.RemoveAll(c => c.m_Destroyed);
                foreach (Camera c in s_Cameras)
                {
                    if (c.m_Enabled && c.m_GameObject.IsLive && c.m_GameObject.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        internal override void OnAttached()
        {
            s_Cameras.Add(this);
        }

        internal static void ResetCameras()
        {
            s_Cameras.Clear();
        }

        // Pixels from the bottom-left corner; z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float halfW = Screen.width / 2f;
            float halfH = Screen.height / 2f;
            return new Vector3(
                (position.x - cam.x) / (orthographicSize * aspect) * halfW + halfW,
                (position.y - cam.y) / orthographicSize * halfH + halfH,
                position.z - cam.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float halfW = Screen.width / 2f;
            float halfH = Screen.height / 2f;
            return new Vector3(
                cam.x + (position.x - halfW) / halfW * orthographicSize * aspect,
                cam.y + (position.y - halfH) / halfH * orthographicSize,
                cam.z + position.z);
        }
    }
}
