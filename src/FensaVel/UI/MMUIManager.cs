/*
 * Central registry and controller for UI windows. InitLocalData builds AllUIWindowInfo from the
 * configured window data, and it must run before any member that reads that dictionary. OpenWindow
 * routes by window type. A Normal window first closes active windows outside its root path and
 * then opens its parent chain top-down, while other types are shown directly. CloseWindow hides a
 * window and then opens the next queued popup. A newly opened window derives its depth, sorting
 * order and z from the currently active windows.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using XLua;
using FensaVel.Guider;

namespace FensaVel.UI
{
    [Hotfix(HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class MMUIManager : Singleton<MMUIManager>
    {
        public delegate void UIWindowEventHandler(string eventName, MMUIWindowInfo window);
        /// <summary>
        /// MMUIWindowInfo raises this with "OpenPage" and "ClosePage" when a page is shown or
        /// closed.
        /// </summary>
        public event UIWindowEventHandler UIWindowEvent;

        public void TriggerUIWindowEvent(string eventName, MMUIWindowInfo window)
        {
            if (UIWindowEvent != null)
            {
                UIWindowEvent(eventName, window);
            }
        }

        /// <summary>
        /// Z used for windows that are not in front of models; nothing here assigns it, so it
        /// defaults to 0.
        /// </summary>
        public static int BackOfModelPanelZ;
        public static int ModelPanelZ = -5;
        public static int FrontOfModelPanelZ = -1000;
        /// <summary>
        /// Holds pending popups in request order, and PopupHashTable keeps each popup's open
        /// arguments under the same key.
        /// </summary>
        public Queue<string> PopupList = new Queue<string>();
        public Dictionary<string, Hashtable> PopupHashTable = new Dictionary<string, Hashtable>();
        /// <summary>
        /// Popups opened through OpenWindow and not yet closed, with no duplicates.
        /// </summary>
        public List<MMUIWindowInfo> ActivedPopupList = new List<MMUIWindowInfo>();

		private static Transform uiRoot;
        public static Transform UIRoot
        {
            get
            {
                // Found by name on first use and then cached. A destroyed cached root compares
                // equal to null in Unity, so it is looked up again.
                if (uiRoot == null) uiRoot = GameObject.Find("UIRoot").transform;
                return uiRoot;
            }
        }

        public Dictionary<string, MMUIWindowInfo> AllUIWindowInfo
        {
            get;
            private set;
        }

        public bool IsAnyPopupShow
        {
            get
            {
                foreach (var windowInfo in AllUIWindowInfo.Values)
                {
                    if (windowInfo.WindowType == UIWindowType.PopUp && windowInfo.IsActived)
                    {
                         return true;                       
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// 创建一个弹出窗口请求
        /// </summary>
        /// <param name="keyName">弹出窗口名称</param>
        /// <param name="hash">打开该弹出窗口所需的参数</param>
        public void EnqueueNewPopup(string keyName, Hashtable hash)
        {
            // A key that is already waiting is ignored, and the first request's arguments are
            // kept.
            if (!this.PopupList.Contains(keyName))
            {
                this.PopupList.Enqueue(keyName);
                this.PopupHashTable.Add(keyName, hash);
            }
        }

        /// <summary>
        /// 弹出一个之前的弹出请求（如果存在）
        /// </summary>
        public void PopNextIfExisted()
        {
            if(this.PopupList.Count > 0)
            {
                // Opens the oldest queued popup with its stored arguments.
                string keyName = this.PopupList.Dequeue();
                Hashtable hash = this.PopupHashTable[keyName];
                this.OpenWindow(keyName, hash);
                this.PopupHashTable.Remove(keyName);
            }
        }

        public int GetCurUIMaxDepth()
        {
            // Starts at 0 and takes the highest root panel depth among active windows; child
            // panels are not counted.
            int depth = 0;
            foreach (var window in AllUIWindowInfo.Values)
            {
                if (window.IsActived)
                {
                    int winDepth = window.UIWindowComp.Panel.depth;
                    depth = (winDepth > depth) ? winDepth : depth;
                }
            }

            return depth;
        }

        public int GetPopUIMinZ()
        {
            // Starts at -1000 and takes the smallest z among active popups. For example, popups at
            // -1010 and -1020 give -1020, and the next front window goes to -1030.
            int z = MMUIManager.FrontOfModelPanelZ;
            foreach (var window in AllUIWindowInfo.Values)
            {
                if (window.IsActived && window.WindowType == UIWindowType.PopUp)
                {
                    int z2 = (int)window.WindowObject.transform.localPosition.z;
                    z = (z2 < z) ? z2 : z;
                }
            }

            return z;
        }

        public int GetMaxUISortOrder()
        {
            int sortOrder = 0;
            foreach (var window in AllUIWindowInfo.Values)
            {
                if (window.IsActived)
                {
                    int winSortOrder = window.UIWindowComp.Panel.sortingOrder;
                    sortOrder = (winSortOrder > sortOrder) ? winSortOrder : sortOrder;
                }
            }

            // The guider panel's sorting order also counts, so windows opened afterwards sort
            // above it.
            var guider = Singleton<GuiderManager>.Instance.GuiderPanel;
            if (guider != null)
            {
                var guiderSortOrder = guider.GetComponent<UIPanel>().sortingOrder;
                if (sortOrder < guiderSortOrder)
                {
                    sortOrder = guiderSortOrder;
                }
            }

            return sortOrder;
        }

        public override void InitLocalData()
        {
            this.AllUIWindowInfo = new Dictionary<string, MMUIWindowInfo>();

            foreach (var windowData in MonoSingleton<LocalData>.Instance.UIWindowDataList)
            {
                // Enum.Parse throws on unknown enum names and Add throws on a duplicate KeyName,
                // so bad data aborts the load with an exception.
                var module = (UIModuleEnum)Enum.Parse(typeof(UIModuleEnum), windowData.UIModule);
                var windowType = (UIWindowType)Enum.Parse(typeof(UIWindowType), windowData.WindowType);
                var windowInfo = new MMUIWindowInfo( windowData.KeyName, windowData.ParKeyName, windowData.AssetName, windowData.ObjName, windowData.RootPath, Vector3.zero, module, windowType, windowData.EnableSpaceClose, windowData.IsAutoLoad);

                this.AllUIWindowInfo.Add(windowData.KeyName, windowInfo);

            }
        }

        public void OpenWindow(string keyName, Hashtable hash)
        {
            var windowInfo = this.AllUIWindowInfo[keyName];

            // A visible window is left alone, except popups, which are opened again so that their
            // OnWindowOpen reruns.
            if(windowInfo.WindowObject != null && windowInfo.WindowObject.activeSelf && windowInfo.WindowType != UIWindowType.PopUp)
            {
                return;
            }

            if (windowInfo.WindowType != UIWindowType.Normal)
            {
                windowInfo.ShowPage(hash);
                if(windowInfo.WindowType == UIWindowType.PopUp && !ActivedPopupList.Contains(windowInfo))
                {
                    ActivedPopupList.Add(windowInfo);
                }
            }
            else
            {
                this.CloseIrrelevantWindow(windowInfo);
                RecursivelyOpenWindow(windowInfo, hash);
            }
        }

        public void OpenWindow(string keyName)
        {
            this.OpenWindow(keyName, new Hashtable());
        }

        public void CloseWindow(string keyName, Hashtable hash)
        {
            var windowInfo = this.AllUIWindowInfo[keyName];
            // ClosePage does nothing for a window that was never created, but the popup queue
            // still advances below.
            windowInfo.ClosePage(hash);
            if (windowInfo.WindowType == UIWindowType.PopUp)
            {
                if(ActivedPopupList.Contains(windowInfo))
                {
                    ActivedPopupList.Remove(windowInfo);

                }
            }

            //如果有等待中的功能，弹出
            Singleton<MMUIManager>.Instance.PopNextIfExisted();
        }

        public void CloseWindow(string keyName)
        {
            this.CloseWindow(keyName, new Hashtable());
        }

        public void CloseAllPopup()
        {
            // Unlike CloseWindow, this does not advance the popup queue.
            foreach (var windowInfo in AllUIWindowInfo.Values)
            {
                if (windowInfo.WindowType == UIWindowType.PopUp)
                {
                    if(windowInfo.IsActived)
                    {
                        // Relies on ClosePage not adding or removing entries in AllUIWindowInfo
                        // while it is being enumerated.
                        windowInfo.ClosePage(new Hashtable());
                        ActivedPopupList.Remove(windowInfo);
                    }
                }
            }
        }

        public bool IsWindowOpen(string keyName)
        {
            var windowInfo = this.AllUIWindowInfo[keyName];
            return windowInfo.IsActived;
        }

        public MMUIWindowInfo GetWindow(string keyName)
        {
            var windowInfo = this.AllUIWindowInfo[keyName];
            return windowInfo;
        }

        public void ResetUIWindow()
        {
            // Hides every created window through MMUIBaseWindow.Reset, without OnWindowClose,
            // ClosePage events or any change to the popup lists.
            foreach (var windowInfo in this.AllUIWindowInfo.Values)
            {
                if (windowInfo.UIWindowComp != null)
                {
                    windowInfo.UIWindowComp.Reset();
                }
            }
        }

        public void CloseIrrelevantWindow(MMUIWindowInfo uiWindowInfo)
        {
            // For example, a root path of "A/B/C" keeps active windows keyed A, B and C and closes
            // every other active window that is not Fixed.
            var curRootPathList = uiWindowInfo.RootPathString.Split('/').ToList();

            // ToList fixes the set of active windows before closing starts, and each CloseWindow
            // can also open a queued popup.
            foreach (var windowInfo in this.AllUIWindowInfo.Values.Where(w => w.IsActived).ToList())
            {
                if (windowInfo.WindowType != UIWindowType.Fixed && windowInfo.IsActived && !curRootPathList.Contains(windowInfo.WindowKeyName))
                {
                    this.CloseWindow(windowInfo.WindowKeyName);
                }
            }

        }

        private void RecursivelyOpenWindow(MMUIWindowInfo uiWindowInfo, Hashtable hash)
        {
            if(uiWindowInfo.IsActived)
            {
                return;
            }

            // Example with chain A (under UIRoot), B, C and nothing open: opening C creates C and
            // opens B, which opens A. Then B is shown, and then C. Each parent goes through
            // OpenWindow, so a Normal parent also closes windows outside its own root path.
            if(uiWindowInfo.ParentUIWindow == null || uiWindowInfo.ParentUIWindow.IsActived)
            {
                uiWindowInfo.ShowPage(hash);
            }
            else
            {
                // The window object is created first, so UIWindowComp exists on the first open too.
                uiWindowInfo.CreateWindowObject();
                this.OpenWindow(uiWindowInfo.WindowParentKeyName, uiWindowInfo.UIWindowComp.BuildHashTableForParent(hash));
                uiWindowInfo.ShowPage(hash);
            }
        }
    }
}
