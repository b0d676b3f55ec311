/*
 * Shows one equipment piece: icon, name with refine level, points, base and color attributes, and
 * from the hero screen also jewel attributes, super-jewel text and buttons to refine, change
 * equipment or edit jewels. LoadContent finds widgets by name, and OnInitialize wires the buttons
 * and subscribes to NewLogicManager and UserDataEventManager, which OnDestroy undoes. OnWindowOpen
 * reads "FromWindow", then "EquipInfo", from the hashtable. fromWindow and thisEquipInfo are kept
 * in fields that every later refresh and button handler reads, so the source must be set before
 * the equipment is drawn. The "haveNew" badges and the refine lock are redrawn from events only
 * while the window is active.
 */
using UnityEngine;
using System.Collections;
using FensaVel.Guider;
using IxdeZo.Data;
using FensaVel.UI;
using FensaVel;
namespace IxdeZo.UI
{
    public class EquipDetailPopupUI : MMUIBaseWindow, IValueChangeEventListener
    {
        private UISprite bg;
        private GameObject btn_close;
        private GameObject btn_refine;
        private GameObject btn_changeEquip;
        private GameObject btn_jewel;
        private UILabel label_equipDes;
        private UILabel label_equipPoint;
        private UILabel label_refinePoint;
        private UILabel label_equipPos;
        private UILabel label_equipName;
        private UISprite equipIcon;
        private UISprite equipFrame;
        private UISprite colorAttri;
        private Transform baseAttriParent;
        private Transform colorAttriParent;
        private Transform jewelAttriParent;
        private UILabel label_super;
        private GameObject jewelTitle;
        private UISprite bgSprite;

        // 按钮的提示
        private GameObject changeEquip_isNew;
        private GameObject refine_isNew;
        private GameObject jewel_isNew;
        /// <summary>
        /// Overlay on the refine button, shown until the Refine module is in GuiderManager's
        /// unlocked list.
        /// </summary>
        private GameObject refine_lockObj;
        private GameObject jewel_lockObj;

        private JewelPanelHelper jewelPanel;

        /// <summary>
        /// Instantiated once per non-empty base attribute, under baseAttriParent.
        /// </summary>
        [SerializeField]
        private GameObject baseAttriPrefab;
        /// <summary>
        /// Used for both color attributes and jewel attributes; only the parent and position table
        /// differ.
        /// </summary>
        [SerializeField]
        private GameObject colorAttriPrefab;

        // 基本属性的4个位置
        private Vector3[] baseAttriPos = new Vector3[]{
            new Vector3(-207,0,0),
            new Vector3(14, 0, 0),
            new Vector3(-207,-28,0),
            new Vector3(14,-28, 0)
        };

        // 颜色属性的4个位置
        private Vector3[] colorAttriPos = new Vector3[]{
            new Vector3(-146,18.5f,0),
            new Vector3(72 , 18.5f, 0),
             new Vector3(-146,-12.5f,0),
            new Vector3(72 ,-12.5f, 0)
        };
        // 宝石属性的4个位置
        private Vector3[] jeweliPos = new Vector3[]{
            new Vector3(-146,9,0),
            new Vector3(72 , 9, 0),
             new Vector3(-146,-22,0),
            new Vector3(72 ,-22, 0)
        };
        private static UIEventListener.VoidDelegate ala;

        /// <summary>
        /// Set only by SetEquipInfo; RefreshNewLogic, CreateEquipAttriUI, RefreshPopupUI and the
        /// three button handlers all read it, so "EquipInfo" must be supplied before these run.
        /// </summary>
        private EquipInfo thisEquipInfo;

        /// <summary>
        /// 来自哪个窗口
        /// </summary>
        private string fromWindow;

        /// <summary>
        /// Handler for NewLogicManager.NewLogicEvent; while hidden the change is skipped, because
        /// OnWindowOpen recomputes the badges on the next opening.
        /// </summary>
        public void HandleNewLogicChange(string key)
        {
            if (gameObject.activeSelf)
            {
             
                if (key == "NewEquipDataChange" || key == "NewRefineDataChange" || key == "NewJewel")
                {
                    RefreshNewLogic();
                }
            }
        }

        /// <summary>
        /// Turns all three badges off first, so a position that is no longer flagged loses its
        /// badge.
        /// </summary>
        void RefreshNewLogic()
        {
            NewLogicManager nlm = Singleton<NewLogicManager>.Instance;
            changeEquip_isNew.SetActive(false);
            refine_isNew.SetActive(false);
            jewel_isNew.SetActive(false);
            // 这个位置有，则显示
            if (nlm.HaveNewEquip && nlm.NewEquipPosList.Contains(thisEquipInfo.EquipPosition))
            {
                changeEquip_isNew.SetActive(true);
            }

            // Like the equipment badge, this needs both the global flag and this equipment's
            // position in the list; the jewel badge below is decided by NewLogicManager alone.
            if (nlm.HaveNewRefine && nlm.RefinePosList.Contains(thisEquipInfo.EquipPosition))
            {
                refine_isNew.SetActive(true);
            }

            if (nlm.HasNewJewelSlot(thisEquipInfo.EquipPosition))
            {
                jewel_isNew.SetActive(true);
            }
        }

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += new ValueChangeDelete(UIResponceOnValueChange);
        }
        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= new ValueChangeDelete(UIResponceOnValueChange);
        }
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (gameObject.activeSelf)
            {
                // Module unlocks change only the refine lock overlay.
                if (key == "ModuleUnlock")
                {
                    RefreshBtnUnlockState();
                }

                // Jewel attributes shown come from JewelManager, not from EquipInfo, so any jewel
                // change rebuilds the whole attribute area.
                if (key == "EquipJewel" || key == "UnEquipJewel" || key == "UnloadAllJewel" || key == "UnloadOneEquipJewel" || key == "UnloadOneKindJewel")
                {
                    CreateEquipAttriUI();
                }
            }
        }
        public override void LoadContent()
        {
            base.LoadContent();
            bg = MMUIHelper.FindDeepChild<UISprite>(gameObject, "bg");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_refine = MMUIHelper.FindDeepChild(gameObject, "btn_refineEquip").gameObject;
            btn_changeEquip = MMUIHelper.FindDeepChild(gameObject, "btn_changeEquip").gameObject;
            btn_jewel = MMUIHelper.FindDeepChild(gameObject, "btn_jewel").gameObject;
            equipIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "equipIcon");
            // frame and jewelPanel are searched under equipIcon, so equipIcon must be found first.
            equipFrame = MMUIHelper.FindDeepChild<UISprite>(equipIcon.gameObject, "frame");
            label_equipDes = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_des");
            label_equipPoint = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_ePoint");
            label_refinePoint = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rPoint");
            label_equipPos = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_ePos");
            colorAttri = MMUIHelper.FindDeepChild<UISprite>(gameObject, "colorAttri");
            baseAttriParent = MMUIHelper.FindDeepChild(gameObject, "baseAttriList");
            colorAttriParent = MMUIHelper.FindDeepChild(gameObject, "colorAttriList");
            jewelAttriParent = MMUIHelper.FindDeepChild(gameObject, "jewelAttriList");
            jewelTitle = MMUIHelper.FindDeepChild(gameObject, "jewelTitle").gameObject;
            // Looks up the same name "bg" as the bg field; OnWindowOpen sets heights on both.
            bgSprite = MMUIHelper.FindDeepChild<UISprite>(gameObject, "bg");
            label_super = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_super");

            changeEquip_isNew = MMUIHelper.FindDeepChild(btn_changeEquip, "haveNew").gameObject;
            refine_isNew = MMUIHelper.FindDeepChild(btn_refine, "haveNew").gameObject;
            jewel_isNew = MMUIHelper.FindDeepChild(btn_jewel, "haveNew").gameObject;
            // Transform.FindChild searches direct children only, so "lock" must sit right under
            // the button.
            refine_lockObj = btn_refine.transform.FindChild("lock").gameObject;
            jewel_lockObj = btn_jewel.transform.FindChild("lock").gameObject;

            label_equipName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "equipName");
            jewelPanel = MMUIHelper.FindDeepChild<JewelPanelHelper>(equipIcon.gameObject, "jewelPanel");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            // Assigning onClick with "=" replaces any handler already set on that listener.
            UIEventListener.Get(btn_close).onClick = (a) =>
            {
                MMUIManager.Instance.CloseWindow(UIEnum.EquipDetailPopup);
            };

            UIEventListener.Get(btn_changeEquip).onClick = GotoChangeEquipWindow;
            UIEventListener.Get(btn_refine).onClick = GotoRefineWindow;
            UIEventListener.Get(btn_jewel).onClick = GotoChangeJewelWindow;

            // Paired with the removal in OnDestroy; both builds of the delegate match on target
            // and method.
            NewLogicManager.Instance.NewLogicEvent += new NewLogicManager.NewLogicEventHandler(HandleNewLogicChange);

            Register(Singleton<UserDataEventManager>.Instance);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            NewLogicManager.Instance.NewLogicEvent -= new NewLogicManager.NewLogicEventHandler(HandleNewLogicChange);

            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // 检查窗口打开的来源
            if (hash.ContainsKey("FromWindow"))
            {
                fromWindow = hash["FromWindow"] as string;
                // Bag and Store get the same compact layout, with every action button hidden; they
                // differ only in the tween's target height, 222 against 170.
                if (fromWindow == "Bag")
                {
                    btn_refine.SetActive(false);
                    btn_changeEquip.SetActive(false);
                    btn_jewel.SetActive(false);
                    bgSprite.height = 350;
                    jewelTitle.SetActive(false);
                    colorAttri.height = 83;
                    bg.height = 358;
                    label_super.gameObject.SetActive(false);
                    MMUIHelper.FindDeepChild<TweenPosition>(gameObject, "bg").to = new Vector3(0f, 222f, 0f);
                }
                else if (fromWindow == "HeroDetail")
                {
                    // Only two buttons are shown here. The jewel button, jewel title, super label
                    // and the bg and colorAttri heights are left to CreateEquipAttriUI, which sets
                    // them only for "HeroDetail", so these layouts depend on fromWindow being
                    // assigned first.
                    btn_refine.SetActive(true);
                    btn_changeEquip.SetActive(true);
                    bgSprite.height = 431;
                    MMUIHelper.FindDeepChild<TweenPosition>(gameObject, "bg").to = new Vector3(0f, 222f, 0f);

                }
                else if (fromWindow == "Store")
                {
                    btn_refine.SetActive(false);
                    btn_changeEquip.SetActive(false);
                    btn_jewel.SetActive(false);
                    bgSprite.height = 350;
                    jewelTitle.SetActive(false);
                    colorAttri.height = 83;
                    bg.height = 358;
                    label_super.gameObject.SetActive(false);
                    MMUIHelper.FindDeepChild<TweenPosition>(gameObject, "bg").to = new Vector3(0f, 170f, 0f);
                }
            }
            else
            {
                // Only logs; fromWindow keeps its earlier value (null on first open), so the
                // previous source's layout and jewel handling still apply.
                Debug.LogError("这个窗口必须指定来源");
            }


            if (hash.ContainsKey("EquipInfo"))
            {
                // Without this key the earlier thisEquipInfo stays and is shown again.
                var data = hash["EquipInfo"] as EquipInfo;
                SetEquipInfo(data);
            }


            // Runs after SetEquipInfo because both refreshes read the current equipment's
            // position.
            RefreshNewLogic();

            RefreshBtnUnlockState();

        }

        /// <summary>
        /// Draws with whatever fromWindow is set at call time.
        /// </summary>
        public void SetEquipInfo(EquipInfo equip)
        {
            thisEquipInfo = equip;
            RefreshPopupUI();

            CreateEquipAttriUI();
        }

        private void CreateEquipAttriUI()
        {
            // Clears all three containers before building, so repeated calls from jewel events do
            // not stack duplicates.
            var list = thisEquipInfo.BaseAttribute.GetNonEmptyAttriList();
            int index = 0;
            // 创建属性ui
            MMUIHelper.DestroyAllChildren(baseAttriParent);
            MMUIHelper.DestroyAllChildren(colorAttriParent);
            MMUIHelper.DestroyAllChildren(jewelAttriParent);
            foreach (var pair in list)
            {
                var slAttr = pair.Key;
                var value = pair.Value;
                var go = (GameObject)GameObject.Instantiate(baseAttriPrefab);
                go.transform.SetParent(baseAttriParent);
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                // Each table holds four positions, so a fifth non-empty attribute would index past
                // the end and throw IndexOutOfRangeException.
                go.transform.localPosition = baseAttriPos[index];
                go.GetComponent<BaseAttriUI>().SetAttri(slAttr, value);
                go.GetComponent<BaseAttriUI>().SetDepth(15);
                index++;
            }

            var colorList = thisEquipInfo.ColorAttribute.GetNonEmptyAttriList();
            index = 0;
            foreach (var pair in colorList)
            {
                var flAttri = pair.Key;
                var value = pair.Value;
                var go = (GameObject)GameObject.Instantiate(colorAttriPrefab);
                go.transform.SetParent(colorAttriParent);
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localPosition = colorAttriPos[index];
                go.GetComponent<ColorAttriUI>().SetAttri(flAttri, value);
                go.GetComponent<ColorAttriUI>().SetDepth(15);
                index++;
            }

            // For other sources the jewel container stays empty after the clear above.
            if (fromWindow == "HeroDetail")
            {
                float btnMovePos;
                var jewelList = JewelManager.Instance.GetJewelPosAttribute(thisEquipInfo.EquipPosition).GetNonEmptyAttriList();
                if (thisEquipInfo.JewelNum > 0)
                {
                    btn_jewel.gameObject.SetActive(true);
                    // With the jewel button shown at x −90, the refine button moves to x 90;
                    // without it the refine button sits centered at x 0.
                    btnMovePos = 90;
                }
                else
                {
                    btn_jewel.gameObject.SetActive(false);
                    btnMovePos = 0;
                }
                // Jewel attributes sit two per row, rounding up: 3 attributes give 2 rows.
                int lines = (jewelList.Count + 1) / 2;

                // 检测是否有超级宝石
                var superjewel = JewelManager.Instance.GetSuperJewelPos(thisEquipInfo.EquipPosition);

                // The compact layout is used only when there are neither jewel attributes nor a
                // super jewel.
                if (jewelList.Count == 0 && superjewel == null)
                {
                    jewelTitle.SetActive(false);
                    colorAttri.height = 88;
                    bg.height = 436;


                    btn_refine.transform.localPosition = new Vector3(btnMovePos, -383f, 0f);
                    btn_jewel.transform.localPosition = new Vector3(-90, -383f, 0f);
                }
                else
                {
                    jewelTitle.SetActive(true);
                    // Each row adds 45: 3 attributes give colorAttri 88 + 90 = 178 and bg 526,
                    // with the buttons at y −436.
                    colorAttri.height = 88 + (jewelList.Count + 1) / 2 * 45;
                    bg.height = 436 + (jewelList.Count + 1) / 2 * 45;

                    btn_refine.transform.localPosition = new Vector3(btnMovePos, -436f, 0f);
                    btn_jewel.transform.localPosition = new Vector3(-90, -436f, 0f);
                }

                if (superjewel != null)
                {
                    jewelTitle.SetActive(true);

                    // Places the super-jewel text below the jewel rows, 30 per row: 2 rows give y
                    // −98 − 60 = −158.
                    label_super.transform.localPosition = new Vector3(-148f, -98f, 0f) + new Vector3(0, lines * -30, 0);
                    label_super.gameObject.SetActive(true);
                    label_super.text = superjewel.ShowDescribe;

                    // Read after the branch above, so the super-jewel space is added on top of the
                    // row heights.
                    int orgBgHeight = bg.height;
                    int orgColorHeight = colorAttri.height;
                    if (jewelList.Count != 0)
                    {
                        // Example with 3 attributes: heights 178 and 526 become 238 and 586, and
                        // the buttons move from y −436 to −496.
                        colorAttri.height = orgColorHeight + 60;
                        bg.height = orgBgHeight + 60;

                        btn_refine.transform.localPosition += new Vector3(0, -60, 0);
                        btn_jewel.transform.localPosition += new Vector3(0, -60, 0);
                    }
                    else
                    {
                        // With no jewel attributes the else branch above ran (88, 436, buttons at
                        // −436), so this gives 163 and 511 with the buttons at −461.
                        colorAttri.height = orgColorHeight + 75;
                        bg.height = orgBgHeight + 75;

                        btn_refine.transform.localPosition += new Vector3(0, -25, 0);
                        btn_jewel.transform.localPosition += new Vector3(0, -25, 0);
                    }
                }
                else
                {
                    label_super.gameObject.SetActive(false);
                }

                index = 0;
                foreach (var pair in jewelList)
                {
                    var flAttri = pair.Key;
                    var value = pair.Value;
                    var go = (GameObject)GameObject.Instantiate(colorAttriPrefab);
                    go.transform.SetParent(jewelAttriParent);
                    go.transform.localScale = Vector3.one;
                    go.transform.localRotation = Quaternion.identity;
                    // Positions come from the jewel table, whose y values differ from the color
                    // table's.
                    go.transform.localPosition = jeweliPos[index];
                    go.GetComponent<ColorAttriUI>().SetAttri(flAttri, value);
                    go.GetComponent<ColorAttriUI>().SetDepth(15);
                    index++;
                }
            }
        }

        private void RefreshPopupUI()
        {
            equipIcon.spriteName = EquipUIUtil.GetEquipSpriteName(thisEquipInfo);
            equipFrame.spriteName = EquipUIUtil.GetEquipFrameSpriteName(thisEquipInfo);
            // Builds e.g. "+3 <name> Lv10". The refine level comes from the current hero's
            // PosRefineData at this equipment position, not from EquipInfo.
            label_equipName.text = MMUIHelper.BuildString("+", User.Me.CurHero.PosRefineData[thisEquipInfo.EquipPosition].CurLevel, " ", thisEquipInfo.Name, " Lv", thisEquipInfo.DisplayLevel);


            jewelPanel.SetJewels(thisEquipInfo.JewelNum);
            label_equipDes.text = thisEquipInfo.Description;
            label_equipPoint.text = thisEquipInfo.Point.ToString();
            label_equipPos.text = EquipUIUtil.GetEquipPosString(thisEquipInfo);
            // Refine points are likewise computed from the hero's refine data for this position.
            label_refinePoint.text = EquipManager.Instance.GetPoint(User.Me.CurHero.PosRefineData[thisEquipInfo.EquipPosition]).ToString();
        }

        /// <summary>
        /// 检测按钮开启状态。
        /// </summary>
        private void RefreshBtnUnlockState()
        {
            // Fills in the unlock stage from GuiderManager, then shows the lock and hides it again
            // only if Refine is unlocked.
            refine_lockObj.transform.FindChild("label").GetComponent<UILabel>().text = "通过第" + GuiderManager.Instance.AllModuleUnlockData[ModuleEnum.Refine].UnlockStage + "关";
            refine_lockObj.SetActive(true);
            if (GuiderManager.Instance.UnlockedModuleList.Contains(FensaVel.Guider.ModuleEnum.Refine))
            {
                refine_lockObj.SetActive(false);
            }
        }

        private void GotoRefineWindow(GameObject button)
        {
            // Only hides this popup instead of closing it through MMUIManager, then passes the
            // same EquipInfo on to the refine window.
            gameObject.SetActive(false);
            MMUIManager.Instance.OpenWindow(UIEnum.RefinePopup, MMUIHelper.Hash("EquipInfo", thisEquipInfo));
        }
        private void GotoChangeEquipWindow(GameObject button)
        {
            // The position is passed as a string under "EquipPosition", whereas the jewel window
            // gets the raw value under "EquipPos"; each receiving window expects its own key and
            // type.
            MMUIManager.Instance.OpenWindow(UIEnum.ChangeEquipPopup, MMUIHelper.Hash("EquipPosition", thisEquipInfo.EquipPosition.ToString()));
        }

        /// <summary>
        /// 进入宝石编辑窗口
        /// </summary>
        /// <param name="btn"></param>
        private void GotoChangeJewelWindow(GameObject btn)
        {
            MMUIManager.Instance.OpenWindow(UIEnum.JewelEquipDetailPopup, MMUIHelper.Hash("EquipPos", thisEquipInfo.EquipPosition));
        }
    }
}
