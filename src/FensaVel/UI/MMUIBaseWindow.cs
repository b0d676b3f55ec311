/*
 * Base component for every managed UI window. MMUIWindowInfo activates the window object and then
 * calls OnWindowOpen. On first use, OnWindowOpen stores the info and runs OnInitialize, which
 * calls the subclass LoadContent and then the layout adjustment. It then optionally lifts the
 * panel's depth and sorting order above the other active windows, places it on the z axis in front
 * of or behind models, and plays the opening tweens. OnWindowClose only deactivates the object, so
 * the same instance and its state are reused on the next open.
 */
using UnityEngine;
using System.Collections;

namespace FensaVel.UI
{
    [RequireComponent(typeof(UIAdjustController))]
    [RequireComponent(typeof(TweenGroupController))]
    [ExecuteInEditMode]
    public class MMUIBaseWindow : MonoBehaviour, FensaVel.Guider.IGuiderLogic
    {
        public bool IsInitialized
        {
            get;
            protected set;
        }

        /// <summary>
        /// True once the TweenGroupController reports that its opening tweens have finished.
        /// </summary>
        public bool IsReadyForGuider { 
            get
            {
                return gameObject.GetComponent<TweenGroupController>().isFinished;
            }     
        }

        public MMUIWindowInfo WindowInfo
        {
            get;
            protected set;
        }

        public UIPanel Panel;
        public bool IsFrontOfModel;
        public bool AutoSetDepth;


        public virtual void Awake()
        {
            Panel = GetComponent<UIPanel>();
        }

        public virtual void Start()
        {

        }

        public virtual void Update()
        {

        }

        public virtual void OnDestroy()
        {
        }

        public virtual void Reset()
        {
            if (WindowInfo != null)
            {
                WindowInfo.SetPageState(false);
            }
        }

        public virtual void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            if (!IsInitialized)
            {
                WindowInfo = windowInfoData;
                OnInitialize();
            }
            if (AutoSetDepth)
            {
                int oldDepth = Panel.depth;
                // This window is already active when this runs, so zeroing first keeps its own old
                // depth out of GetCurUIMaxDepth. For example, if other active windows peak at 40,
                // the panel gets 55, or 105 for ShortPopUpWindow.
                Panel.depth = 0;
                Panel.depth = MMUIManager.Instance.GetCurUIMaxDepth() + 15;
                Panel.sortingOrder = MMUIManager.Instance.GetMaxUISortOrder() + 15;
                if (windowInfoData.AssetName == "ShortPopUpWindow")  Panel.depth += 50;


                // Child panels shift by the same delta as the root panel, which keeps their
                // relative order. An old depth of 10 and a new depth of 55 move every child up by
                // 45.
                int dDepth = Panel.depth - oldDepth;
                UpdateChildPanels(dDepth);
                UpdateChildSortOrder(Panel.sortingOrder);
            }

            if (IsFrontOfModel)
            {
                // Resetting z to 0 first keeps this window's old z out of GetPopUIMinZ, whose
                // result is never above -1000. The window then lands 10 units in front of the
                // nearest active popup.
                Panel.transform.localPosition = Vector3.zero;
                Panel.transform.localPosition = new Vector3(0, 0, MMUIManager.Instance.GetPopUIMinZ() - 10);
            }
            else
            {
                Panel.transform.localPosition = new Vector3(0, 0, MMUIManager.BackOfModelPanelZ);
            }

            GetComponent<TweenGroupController>().PlayForward();
        }

        public virtual void OnInitialize()
        {
            // A missing panel leaves IsInitialized false, so the next open tries initialization
            // again.
            if (Panel == null)
            {
                Debug.LogError("必须指定UI页面对应的panel");
                return;
            }

            LoadContent();

            // RequireComponent guarantees that this controller exists.
            GetComponent<UIAdjustController>().Adjust ();
            IsInitialized = true;
        }

        public virtual void LoadContent()
        {

        }

        /// <summary>
        /// MMUIManager calls this when opening this window forces its parent open first, and the
        /// returned table becomes the parent's open arguments. By default no arguments are passed.
        /// </summary>
        public virtual Hashtable BuildHashTableForParent(Hashtable hashForThisWindow)
        {
            return new Hashtable();
        }

        public virtual void OnWindowClose(Hashtable hash)
        {
            if (!this.IsInitialized)
            {
                // This only logs, and the object is still deactivated below.
                Debug.Log("无法关闭未初始化的窗口!");
            }

            this.gameObject.SetActive(false);
        }

        public virtual void UpdateChildPanels(int dDepth)
        {
            UIPanel[] childPanels = Finder.GetCompsInChildren<UIPanel>(this.gameObject);

            for (int i = 0; i < childPanels.Length; ++i)
            {
                childPanels[i].depth += dDepth;
            }
        }

        public virtual void UpdateChildSortOrder(int sortOrder)
        {
            UIPanel[] childPanels = Finder.GetCompsInChildren<UIPanel>(this.gameObject);

            for (int i = 0; i < childPanels.Length; ++i)
            {
                childPanels[i].sortingOrder = sortOrder;
            }

            SpineRenderModifier[] spineAnimations = Finder.GetCompsInChildren<SpineRenderModifier>(this.gameObject);
            for (int i = 0; i < spineAnimations.Length; i++)
            {
                spineAnimations[i].UpdateOrder();
            }
        }

        public int GetMaxPanelDepth()
        {
            int depth = Panel.depth;
            UIPanel[] childPanels = Finder.GetCompsInChildren<UIPanel>(this.gameObject);

            for (int i = 0; i < childPanels.Length; ++i)
            {
                if (childPanels[i].depth > depth)
                {
                    depth = childPanels[i].depth;
                }
            }

            return depth;
        }

        public int GetMaxSortOrder()
        {
            int sortOrder = Panel.sortingOrder;
            UIPanel[] childPanels = Finder.GetCompsInChildren<UIPanel>(this.gameObject);

            for (int i = 0; i < childPanels.Length; ++i)
            {
                if (childPanels[i].sortingOrder > sortOrder)
                {
                    sortOrder = childPanels[i].sortingOrder;
                }
            }

            return sortOrder;
        }
    }
}
