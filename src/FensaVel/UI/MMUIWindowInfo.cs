/*
 * Runtime record for one configured window, holding its keys, type and root path plus a lazily
 * created GameObject. ShowPage creates the object from its Resources prefab if needed, parents it
 * under UIRoot or the parent window's object, activates it and calls OnWindowOpen. ClosePage hands
 * off to OnWindowClose. The object is created once and then only toggled, so component state
 * persists between openings. Both paths raise MMUIManager's window event.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;

namespace FensaVel.UI
{
    public class MMUIWindowInfo
    {
        public MMUIWindowInfo(string windowKeyName, string windowParentKeyName, string assetName, string objName, string rootInfo, Vector3 initPosition, UIModuleEnum module, UIWindowType windowType,  bool enableSpaceClose, bool isAutoLoad)
        {
            this.WindowKeyName = windowKeyName;
            this.WindowParentKeyName = windowParentKeyName;
            this.AssetName = assetName;
            this.ObjName = objName;
            this.RootPathString = rootInfo;
            this.InitPosition = initPosition;
            this.UIModule = module;
            this.WindowType = windowType;
            this.EnableSpaceClose = enableSpaceClose;
            this.IsAutoLoad = isAutoLoad;

        }

        public string WindowKeyName
        {
            get;
            private set;
        }

        public string WindowParentKeyName
        {
            get;
            private set;
        }

        /// <summary>
        /// The key "UIRoot" marks a top-level window and gives null. Any other parent key must
        /// exist in AllUIWindowInfo, or the lookup throws.
        /// </summary>
        public MMUIWindowInfo ParentUIWindow
        {
            get
            {
                if(WindowParentKeyName == "UIRoot")
                {
                    return null;
                }

                return MMUIManager.Instance.AllUIWindowInfo[this.WindowParentKeyName];
            }
        }

        public GameObject WindowObject
        {
            get;
            private set;
        }

        public UnityEngine.Object LoadedAsset
        {
            get;
            private set;
        }

        /// <summary>
        /// Looked up on each access, and null until the object is created.
        /// </summary>
        public MMUIBaseWindow UIWindowComp
        {
            get
            {
                if (this.WindowObject != null)
                {
                    return this.WindowObject.GetComponent<MMUIBaseWindow>();
                }
                return null;
            }
        }

        public string RootPathString
        {
            get;
            private set;
        }

        public UIWindowType WindowType
        {
            get;
            private set;
        }

        public bool EnableSpaceClose
        {
            get;
            set;
        }

        public bool IsAutoLoad
        {
            get;
            private set;
        }

        public string AssetName
        {
            get;
            private set;
        }

        public string ObjName
        {
            get;
            private set;
        }

        public UIModuleEnum UIModule
        {
            get;
            private set;
        }

        /// <summary>
        /// Always MainMenu, whatever the window.
        /// </summary>
        public GameSceneEnum Scene { get { return GameSceneEnum.MainMenu; } }

        public Vector3 InitPosition
        {
            get;
            private set;
        }

        /// <summary>
        /// Uses activeSelf, so a window whose parent object is hidden still counts as active.
        /// </summary>
        public bool IsActived
        {
            get
            {
                return this.WindowObject != null && this.WindowObject.activeSelf;
            }
        }

        public static string ResPath = "NewResource/UIWindowPrefab/";

        public void ShowPage(Hashtable hash)
        {
            this.CreateWindowObject();

            if (WindowParentKeyName == "UIRoot")
            {
                this.SetParent(MMUIManager.UIRoot);
            }
            else
            {
                // The parent window's object must already exist, which MMUIManager's recursive
                // open arranges for Normal windows.
                this.SetParent(ParentUIWindow.WindowObject.transform);
            }

            // The first activation runs the component's Awake, which sets Panel before
            // OnWindowOpen uses it.
            this.WindowObject.SetActive(true);
            this.UIWindowComp.OnWindowOpen(hash, this);

            MMUIManager.Instance.TriggerUIWindowEvent("OpenPage", this);
        }

        public void ClosePage(Hashtable hash)
        {
            // A window that was never created is skipped and raises no ClosePage event.
            if (this.WindowObject != null)
            {
                this.UIWindowComp.OnWindowClose(hash);

                MMUIManager.Instance.TriggerUIWindowEvent("ClosePage", this);
             }
        }

        public void CreateWindowObject()
        {
            if (this.WindowObject == null)
            {
                if(this.LoadedAsset == null)
                {
                    this.LoadAssetPrefab();
                }

                // The prefab is loaded by WindowKeyName under ResPath, not by AssetName. It is
                // loaded once and then reused.
                this.WindowObject = (GameObject)GameObject.Instantiate(this.LoadedAsset);
                this.WindowObject.name = this.ObjName;

                // Created inactive so that Awake and OnEnable wait until ShowPage has parented and
                // activated it.
                this.WindowObject.SetActive(false);
            }
        }

        public void LoadAssetPrefab()
        {
            this.LoadedAsset = Resources.Load(ResPath + this.WindowKeyName);
        }

        public void SetPageState(bool isShow)
        {
            if (this.WindowObject != null)
            {
                this.WindowObject.SetActive(isShow);
            }
        }

        private void SetParent(Transform parent)
        {
            // Position and scale reset only when the parent changes, so reopening under the same
            // parent keeps the current transform.
            if (this.WindowObject != null && this.WindowObject.transform.parent != parent)
            {
                this.WindowObject.transform.SetParent(parent);
                this.WindowObject.transform.localPosition = InitPosition;
                this.WindowObject.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }
}
