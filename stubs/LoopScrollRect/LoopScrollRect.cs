// Stand-in for the LoopScrollRect package (recyclable scroll lists): one cell per index, made from
// the cell view, each driven by a BaseScrollElement script. No scrolling is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The script of one list cell. Setting linkedTrans runs FindMember, then OnInit.
/// </summary>
public abstract class BaseScrollElement
{
    private Transform _linkedTrans;

    public int index;

    public Transform linkedTrans
    {
        get { return _linkedTrans; }
        set
        {
            _linkedTrans = value;
            FindMember();
            OnInit();
        }
    }

    public virtual void FindMember()
    {
    }

    public virtual void OnInit()
    {
    }

    public abstract void UpdateInfo(MsgArgs args);
    public abstract void SetElement();
    public abstract void Dispose();
}

namespace UnityEngine.UI
{
    public class LoopScrollPrefabSource
    {
        public string prefabName;
        public Func<BaseScrollElement> ExecuteTypeScript;
    }

    public abstract class LoopScrollRect : MonoBehaviour
    {
        public LoopScrollPrefabSource prefabSource = new LoopScrollPrefabSource();
        public int totalCount;
        public Action ScrollEndHandler;

        private readonly List<BaseScrollElement> _cells = new List<BaseScrollElement>();

        /// <summary>
        /// Makes one cell per index under the child "Content", named "&lt;view&gt; (&lt;index&gt;)".
        /// </summary>
        public void RefillCells(int offset = 0, bool fillViewRect = false)
        {
            ClearCells();
            var content = transform.Find("Content") ?? transform;
            var asset = Resources.Load<GameObject>(prefabSource.prefabName);
            for (int i = 0; i < totalCount; i++)
            {
                var cell = Instantiate(asset);
                cell.name = asset.name + " (" + i + ")";
                cell.transform.SetParent(content, false);
                var element = prefabSource.ExecuteTypeScript();
                element.linkedTrans = cell.transform;
                element.index = i;
                element.UpdateInfo(null);
                _cells.Add(element);
            }
        }

        public void RefreshCells()
        {
            foreach (var cell in _cells)
            {
                cell.UpdateInfo(null);
            }
        }

        public void ClearCells()
        {
            foreach (var cell in _cells)
            {
                cell.Dispose();
                Destroy(cell.linkedTrans.gameObject);
            }
            _cells.Clear();
        }

        public void SrollToCell(int index, float speed)
        {
            ScrollEndHandler?.Invoke();
        }
    }

    public class LoopVerticalScrollRect : LoopScrollRect
    {
    }

    public class LoopHorizontalScrollRect : LoopScrollRect
    {
    }
}
