using System;
using LitFramework.InputSystem;
using UnityEngine;

namespace GestureModel
{
    /// <summary>
    /// Turns strokes into world positions for the battle: StartCallBack(slap point),
    /// MoveCallBack(slap point, current), EndCallBack(slap point, end); a zero-to-zero end means no
    /// stroke. The player gets one stroke in each of his rounds, once the round badge is shown:
    /// press on the slap point, drag back for strength, release.
    /// </summary>
    public class TouchScreenManager : LitFramework.Singleton.Singleton<TouchScreenManager>
    {
        /// <summary>
        /// A stroke shorter than this, in world units, does not count.
        /// </summary>
        private const float MIN_STROKE = 0.5f;

        public Action<Vector3> StartCallBack;
        public Action<Vector3, Vector3> MoveCallBack;
        public Action<Vector3, Vector3> EndCallBack;

        /// <summary>
        /// No player stroke is read while true.
        /// </summary>
        public bool Freeze { get; set; }

        private bool _waitStroke;
        private bool _pressed;
        private Vector3 _slap;

        public void Install()
        {
            LitFramework.Singleton.Singleton<MsgManager>.Instance.Register<UIMsg>(UIMsg.RoundShowOver, OnRoundShowOver);
            LitFramework.Singleton.SingletonMono<GameDriver>.Instance.UpdateEventHandler += OnUpdate;
        }

        public void Uninstall()
        {
            LitFramework.Singleton.Singleton<MsgManager>.Instance.UnRegister<UIMsg>(UIMsg.RoundShowOver, OnRoundShowOver);
            LitFramework.Singleton.SingletonMono<GameDriver>.Instance.UpdateEventHandler -= OnUpdate;
            _waitStroke = _pressed = false;
        }

        /// <summary>
        /// Performs the AI's stroke from start to end.
        /// </summary>
        public void AITouchEnd(Vector3 start, Vector3 end)
        {
            StartCallBack?.Invoke(start);
            Move(start, end);
            EndCallBack?.Invoke(start, end);
        }

        private void OnRoundShowOver(MsgArgs msgArgs)
        {
            _waitStroke = msgArgs.Get<RoundTP>(0) == RoundTP.Self;
        }

        private void OnUpdate()
        {
            if (!_waitStroke || Freeze || !LitFramework.Singleton.SingletonMono<InputControlManager>.Instance.IsEnable)
            {
                return;
            }
            Camera cam = LitFramework.Singleton.SingletonMono<CameraController>.Instance.sCamera;
            Vector3 screen = Input.mousePosition;
            screen.z = -cam.transform.position.z;
            Vector3 pos = cam.ScreenToWorldPoint(screen);
            if (Input.GetMouseButtonDown(0))
            {
                _pressed = true;
                _slap = pos;
                StartCallBack?.Invoke(_slap);
            }
            else if (_pressed && Input.GetMouseButton(0))
            {
                Move(_slap, pos);
            }
            else if (_pressed && Input.GetMouseButtonUp(0))
            {
                _pressed = false;
                if (Vector3.Distance(_slap, pos) < MIN_STROKE)
                {
                    EndCallBack?.Invoke(Vector3.zero, Vector3.zero);
                    return;
                }
                _waitStroke = false;
                EndCallBack?.Invoke(_slap, pos);
            }
        }

        /// <summary>
        /// Marks the stroke as at full force once its strength reaches IntensityMax.
        /// </summary>
        private void Move(Vector3 slap, Vector3 current)
        {
            UIBattleModel.Instance.ReachMaxForce = Vector3.Distance(slap, current) * BattleGestureModelData.Instance.InitIntensityPram >= BattleGestureModelData.Instance.IntensityMax;
            MoveCallBack?.Invoke(slap, current);
        }
    }
}
