// Stand-in for LitFramework's LitTool: delayed calls on the frame clock, the coroutine runner,
// the time stamp and the world / UI / screen conversions.
using System;
using System.Collections;
using UnityEngine;

namespace LitFramework.LitTool
{
    public class LitTool : Singleton.SingletonMono<LitTool>
    {
        private static long _startStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        static LitTool()
        {
            Engine.Resetting += () => _startStamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// The MonoBehaviour that runs the framework's coroutines.
        /// </summary>
        public static MonoBehaviour MonoBehaviour
        {
            get { return Instance; }
        }

        /// <summary>
        /// Calls func after time seconds of scaled time, or of real time when real is true.
        /// </summary>
        public static void DelayPlayFunction(float time, Action func, bool real = false, bool flag4 = false)
        {
            Instance.StartCoroutine(Delay(time, func, real));
        }

        private static IEnumerator Delay(float time, Action func, bool real)
        {
            if (real)
            {
                yield return new WaitForSecondsRealtime(time);
            }
            else
            {
                yield return new WaitForSeconds(time);
            }
            func();
        }

        /// <summary>
        /// Unix seconds: the time the program started plus the time it has run.
        /// </summary>
        public static long GetTimeStamp()
        {
            return _startStamp + (long)Time.realtimeSinceStartup;
        }

        /// <summary>
        /// A world point seen by mainCam, as a world point on the UI plane of uiCanvas.
        /// </summary>
        public static Vector3 World2UIPos(Vector3 targetWorldPos, Camera mainCam, Camera uiCam, Transform uiCanvas)
        {
            var screen = mainCam.WorldToScreenPoint(targetWorldPos);
            screen.z = uiCanvas.position.z - uiCam.transform.position.z;
            return uiCam.ScreenToWorldPoint(screen);
        }

        /// <summary>
        /// A UI element's position, as a point on the scene's floor (z = 0) seen by the main camera.
        /// </summary>
        public static Vector3 UI2WorldPos(RectTransform ui)
        {
            var screen = UIManager.Instance.UICam.WorldToScreenPoint(ui.position);
            var cam = Camera.main;
            screen.z = -cam.transform.position.z;
            return cam.ScreenToWorldPoint(screen);
        }

        /// <summary>
        /// A screen point as a local position in the canvas.
        /// </summary>
        public static Vector2 ScreenToCanvasPos(Canvas canvas, Vector3 screenPos, Camera uiCam)
        {
            screenPos.z = canvas.transform.position.z - uiCam.transform.position.z;
            return canvas.transform.InverseTransformPoint(uiCam.ScreenToWorldPoint(screenPos));
        }
    }
}
