// Stand-in for LitFramework's UIManager: opens views registered by path under a UI root, runs the
// BaseUI lifecycle and the Stack / Parallel / Fixed rules.
using System;
using System.Collections.Generic;
using System.Linq;
using LitFramework.HotFix;
using UnityEngine;
using UnityEngine.UI;

namespace LitFramework
{
    public class UIManager : Singleton.Singleton<UIManager>
    {
        private readonly Dictionary<string, string> _classNames = new Dictionary<string, string>();
        private readonly Dictionary<string, BaseUI> _created = new Dictionary<string, BaseUI>();
        // Open UIs in the order they were shown; each maps to the Stack UIs that hide it.
        private readonly List<BaseUI> _open = new List<BaseUI>();
        private readonly Dictionary<BaseUI, List<BaseUI>> _hiders = new Dictionary<BaseUI, List<BaseUI>>();
        private readonly Transform _root;
        private readonly Dictionary<UINodeTypeEnum, Transform> _layers = new Dictionary<UINodeTypeEnum, Transform>();

        public Camera UICam { get; set; }
        public CanvasScaler CanvasScaler { get; set; }

        public UIManager()
        {
            var root = new GameObject("UIRoot");
            root.AddComponent<Canvas>();
            CanvasScaler = root.AddComponent<CanvasScaler>();
            CanvasScaler.referenceResolution = new Vector2(1080, 1920);
            _root = root.transform;
            var cam = new GameObject("UICamera");
            cam.transform.SetParent(_root);
            cam.transform.localPosition = new Vector3(0, 0, -100);
            UICam = cam.AddComponent<Camera>();
            UICam.orthographic = true;
            UICam.orthographicSize = Screen.height / 2f;
            foreach (var node in new[] { UINodeTypeEnum.Fixed, UINodeTypeEnum.Normal, UINodeTypeEnum.PopUp })
            {
                var layer = new GameObject(node.ToString()).AddComponent<RectTransform>();
                layer.SetParent(_root, false);
                _layers[node] = layer;
            }
        }

        /// <summary>
        /// Stand-in only: the UIs on screen, top first (PopUp layer, then Normal, then Fixed).
        /// </summary>
        public IEnumerable<BaseUI> ShownUIs
        {
            get
            {
                return _open.Where(ui => _hiders[ui].Count == 0).Reverse()
                    .OrderByDescending(ui => (int)ui.CurrentUIType.uiNodeType);
            }
        }

        public void RegistFunctionCallFun(string uiPathName, string className)
        {
            _classNames[uiPathName] = className;
        }

        public BaseUI Show(string uiName, params object[] args)
        {
            if (!_created.TryGetValue(uiName, out var ui))
            {
                ui = Create(uiName);
            }
            if (_open.Contains(ui))
            {
                if (_hiders[ui].Count == 0)
                {
                    ui.OnShow(args);
                }
                return ui;
            }
            if (ui.CurrentUIType.uiShowMode == UIShowModeEnum.Stack)
            {
                foreach (var below in _open.ToArray())
                {
                    if (_hiders[below].Count == 0)
                    {
                        below.OnDisabled(false);
                        below.RootTrans.gameObject.SetActive(false);
                    }
                    _hiders[below].Add(ui);
                }
            }
            _open.Add(ui);
            _hiders[ui] = new List<BaseUI>();
            ui.RootTrans.SetAsLastSibling();
            ui.RootTrans.gameObject.SetActive(true);
            ui.OnEnabled(false);
            ui.OnShow(args);
            return ui;
        }

        private BaseUI Create(string uiName)
        {
            var asset = Resources.Load<GameObject>(uiName);
            if (asset == null || !_classNames.TryGetValue(uiName, out var className))
            {
                throw new ArgumentException("UI not registered or view missing: " + uiName);
            }
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .First(t => t.Name == className && typeof(BaseUI).IsAssignableFrom(t));
            var ui = (BaseUI)Activator.CreateInstance(type);
            var go = UnityEngine.Object.Instantiate(asset);
            go.name = asset.name;
            go.SetActive(false);
            ui.AssetsName = uiName;
            ui.RootTrans = go.transform;
            ui.RootAniTrans = go.transform.Find("Container_Anim") ?? go.transform;
            ui.RootCanvas = go.GetComponent<Canvas>();
            ui.DotAnims = AnimationManager.GetAllAnim(go.transform);
            ui.FindMember();
            go.transform.SetParent(_layers[ui.CurrentUIType.uiNodeType], false);
            ui.OnAwake();
            _created[uiName] = ui;
            return ui;
        }

        /// <summary>
        /// Hides and closes an open UI; a Stack UI gives back what it hid. Then the callback runs.
        /// </summary>
        public void Close(string uiName, bool isDestroy = false, bool useAnim = true, bool displayToPrevious = false, Action callBack = null)
        {
            if (!_created.TryGetValue(uiName, out var ui) || !_open.Contains(ui))
            {
                return;
            }
            if (_hiders[ui].Count == 0)
            {
                ui.OnDisabled(false);
            }
            ui.OnClose();
            ui.RootTrans.gameObject.SetActive(false);
            _open.Remove(ui);
            _hiders.Remove(ui);
            foreach (var below in _open.ToArray())
            {
                if (_hiders[below].Remove(ui) && _hiders[below].Count == 0)
                {
                    below.RootTrans.gameObject.SetActive(true);
                    below.OnEnabled(true);
                    below.OnShow();
                }
            }
            callBack?.Invoke();
        }

        /// <summary>
        /// Closes every open PopUp, top first.
        /// </summary>
        public void CloseAll(bool isDestroy = false, bool useAnim = false, bool displayToPrevious = false)
        {
            foreach (var ui in Enumerable.Reverse(_open.ToArray()))
            {
                if (ui.CurrentUIType.uiNodeType == UINodeTypeEnum.PopUp)
                {
                    Close(ui.AssetsName);
                }
            }
        }

        public void ShowFade(Action callBack = null, float time = 0.4f)
        {
            callBack?.Invoke();
        }

        public void HideFade(Action callBack = null, float time = 0.4f)
        {
            callBack?.Invoke();
        }
    }
}
