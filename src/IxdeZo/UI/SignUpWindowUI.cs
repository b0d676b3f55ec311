/*
 * Presents the daily sign-up rewards as a grid of cells, plus a progress bar for the cumulative
 * reward, all driven by the SignUpManager singleton. On the first opening it instantiates one cell
 * per SignUpPrizeList entry from type-specific templates and lays them out five per row. Later
 * openings only restyle the existing cells by the current sign-up position. Button clicks go to
 * SignUpManager, and the "GetASignUpPrize", "GetATotalSignUpPrize" and "ChangeANewPrizeLabel"
 * changes that arrive through UserDataEventManager trigger the matching refreshes.
 * SignUpManager.isUIInitialized records that the grid has been built, so this holds across
 * openings of the window.
 */
using UnityEngine;
using System.Collections;
using FensaVel;
using FensaVel.UI;
using System.Collections.Generic;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class SignUpWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        //奖励预览物件
        public GameObject PrizeItemGold;
        public GameObject PrizeItemDiamond;
        public GameObject PrizeItemHonor;
        public GameObject PrizeItemGeniusFrag;
        /// <summary>
        /// Holds the created cells in the same order as SignUpPrizeList, so index i is both the
        /// prize index and the grid slot. RefreshPrizeGrid relies on that match.
        /// </summary>
        public List<GameObject> prizeObjectList = new List<GameObject>();

        public GameObject PrizeItemEquip;
        public GameObject PrizeItemItem;
        public GameObject PrizeItem6;
        //用来排序奖励vector
        public Vector3 PrizeGridInitialPosition = new Vector3(-222, 260, 0f);
        float prizeGridDeltaX = 114;
        float prizeGridDeltaY = 114;

        //UI物件
        //总奖励
        GameObject TotalPrizeTargetLabel;
        GameObject CurrentTotalPrizeLabel;
        GameObject TotalPrizeBar;
        GameObject TotalPrizeChest;
        GameObject GetTotalPrizeButton;

        GameObject GetPrizeButton;
        GameObject CloseButton;

        //test
        GameObject TestButton;
        //小奖励的按钮
        List<GameObject> prizeButtonList = new List<GameObject>();

        //监听回调
        public void Register(IValueChangeEvent valueChangeEvent)
        {
            // Called once, from OnInitialize, with UserDataEventManager.
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // A daily claim or a new prize label redraws both the grid and the bar, while a
            // cumulative claim redraws only the bar. The keys are checked separately, and none of
            // the branches depends on the window being active.
            if (key == "GetASignUpPrize")
            {
                RefreshPrizeGrid();
                RefreshTotalPrizeBar();
            }
            if (key == "GetATotalSignUpPrize")
            {
                RefreshTotalPrizeBar();
            }
            if (key == "ChangeANewPrizeLabel")
            {
                RefreshPrizeGrid();
                RefreshTotalPrizeBar();
            }
        }


        public override void OnInitialize()
        {
            base.OnInitialize();

            Register(Singleton<UserDataEventManager>.Instance);

            // UIEventListener.Get is called on the button and chest fields here, so LoadContent
            // must already have found them.
            UIEventListener.Get(GetTotalPrizeButton).onClick = OnTotalPrizeButtonClick;
            UIEventListener.Get(GetPrizeButton).onClick = OnCurrentPrizeGetClick;
            UIEventListener.Get(CloseButton).onClick = OnClosePageButtonClick;
            UIEventListener.Get(TestButton).onClick = OnTestButtonClick;
            UIEventListener.Get(TotalPrizeChest).onClick = OnTotalChestClick;
        }

        public override void OnWindowOpen(System.Collections.Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);

            // The flag lives on the SignUpManager singleton, so the cells are built on the first
            // opening only and are reused afterwards.
            if (!Singleton<SignUpManager>.Instance.isUIInitialized)
            {
                //只初始化一次
                InitializePrizeGrid();
            }
            else
            {
                RefreshPrizeGrid();
            }
            // Runs on every opening and reads TotalSignUpPrizeList at
            // CurrentTotalSignUpPositionID, so that index must be in range.
            RefreshTotalPrizeBar();
        }

        /// <summary>
        /// Restyles the cells by CurrentSignUpPositionID. Cells before that position show the
        /// already-claimed tip, the cell at it gets the ChooseK highlight, and later cells show
        /// neither. For example, with position 3 and seven cells, cells 0 to 2 show the tip, cell 3
        /// is highlighted, and cells 3 to 6 hide the tip. Every collider is enabled, so every cell
        /// stays clickable.
        /// </summary>
        public void RefreshPrizeGrid()
        {
            SignUpPrizeItemUI itemComp = new SignUpPrizeItemUI();
            for (int i = 0; i < prizeObjectList.Count; i++)
            {
                //用collider启用或禁用
                prizeObjectList[i].GetComponent<BoxCollider>().enabled = true;
                itemComp = prizeObjectList[i].GetComponent<SignUpPrizeItemUI>();
                itemComp.SetAlreadyGetTip(true);
                itemComp.ChooseK.SetActive(false);
                if (i >= Singleton<SignUpManager>.Instance.CurrentSignUpPositionID)
                {
                    itemComp.SetAlreadyGetTip(false);
                }
                if (i == Singleton<SignUpManager>.Instance.CurrentSignUpPositionID)
                {
                    itemComp.ChooseK.SetActive(true);
                    //用collider启用或禁用
                    prizeObjectList[i].GetComponent<BoxCollider>().enabled = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from scratch. It destroys any earlier cells and creates one per
        /// SignUpPrizeList entry. It then applies the same claimed and highlight styling as
        /// RefreshPrizeGrid before setting isUIInitialized.
        /// </summary>
        public void InitializePrizeGrid()
        {
            SignUpPrizeItemUI itemComp = new SignUpPrizeItemUI();
            for (int i = 0; i < prizeObjectList.Count; i++)
            {
                // Object.Destroy removes each cell at the end of the frame. Clearing the list
                // right afterwards keeps those cells out of every later lookup.
                UnityEngine.Object.Destroy(prizeObjectList[i]);
            }
            prizeObjectList.Clear();

            // Prize types without a case get a plain cell so list indices keep matching their
            // cell positions.
            for (int i = 0; i < Singleton<SignUpManager>.Instance.SignUpPrizeList.Count; i++)
            {
                switch (Singleton<SignUpManager>.Instance.SignUpPrizeList[i].prizeType)
                {
                    case CommonRewardType.Gold:
                        {
                            // Instantiate runs the cell's Awake when the template is active, and
                            // that Awake fills IDLabel and the other references read below.
                            GameObject go = GameObject.Instantiate(PrizeItemGold) as GameObject;
                            PubItemInQueue(go, i);
                            itemComp = go.GetComponent<SignUpPrizeItemUI>();
                            // Labels are 1-based while ItemID stays 0-based, so cell 0 reads "1".
                            itemComp.IDLabel.GetComponent<UILabel>().text = (i + 1).ToString();
                            // The prize value is appended to a fixed prefix, so a value of 500
                            // shows that prefix followed by 500.
                            itemComp.NameLabel.GetComponent<UILabel>().text = "金币x" + Singleton<SignUpManager>.Instance.SignUpPrizeList[i].prizeValue.ToString();
                            prizeObjectList.Add(go);
                            itemComp.ItemID = i;
                        }
                        break;
                    case CommonRewardType.Diamond:
                        {
                            GameObject go = GameObject.Instantiate(PrizeItemDiamond) as GameObject;
                            PubItemInQueue(go, i);
                            itemComp = go.GetComponent<SignUpPrizeItemUI>();
                            itemComp.IDLabel.GetComponent<UILabel>().text = (i + 1).ToString();
                            itemComp.NameLabel.GetComponent<UILabel>().text = "钻石x" + Singleton<SignUpManager>.Instance.SignUpPrizeList[i].prizeValue.ToString();
                            prizeObjectList.Add(go);
                            itemComp.ItemID = i;
                        }
                        break;
                    case CommonRewardType.Honour:
                        {
                            GameObject go = GameObject.Instantiate(PrizeItemHonor) as GameObject;
                            PubItemInQueue(go, i);
                            itemComp = go.GetComponent<SignUpPrizeItemUI>();
                            itemComp.IDLabel.GetComponent<UILabel>().text = (i + 1).ToString();
                            itemComp.NameLabel.GetComponent<UILabel>().text = "荣誉x" + Singleton<SignUpManager>.Instance.SignUpPrizeList[i].prizeValue.ToString();
                            prizeObjectList.Add(go);
                            itemComp.ItemID = i;

                        }
                        break;
                    case CommonRewardType.Item:
                        {
                            GameObject go = GameObject.Instantiate(PrizeItemItem) as GameObject;
                            PubItemInQueue(go, i);
                            itemComp = go.GetComponent<SignUpPrizeItemUI>();
                            itemComp.IDLabel.GetComponent<UILabel>().text = (i + 1).ToString();
                            // Item prizes take their name, icon and frame from the ItemManager
                            // entry for prizeID; prizeValue is not shown for them.
                            itemComp.NameLabel.GetComponent<UILabel>().text = ItemManager.Instance.GetItemInfoByID(Singleton<SignUpManager>.Instance.SignUpPrizeList[i].prizeID).Name;
                            itemComp.PrizeItemIcon.GetComponent<UISprite>().spriteName = ItemUIUtil.GetItemSpriteName(ItemManager.Instance.GetItemInfoByID(Singleton<SignUpManager>.Instance.SignUpPrizeList[i].prizeID));
                            itemComp.PrizeItemIconFrame.GetComponent<UISprite>().spriteName = ItemUIUtil.GetItemFrameSpriteName(ItemManager.Instance.GetItemInfoByID(Singleton<SignUpManager>.Instance.SignUpPrizeList[i].prizeID));
                            prizeObjectList.Add(go);
                            itemComp.ItemID = i;
                        }
                        break;
                    case CommonRewardType.GeniusFrag:
                        {
                            GameObject go = GameObject.Instantiate(PrizeItemGeniusFrag) as GameObject;
                            PubItemInQueue(go, i);
                            itemComp = go.GetComponent<SignUpPrizeItemUI>();
                            itemComp.IDLabel.GetComponent<UILabel>().text = (i + 1).ToString();
                            // Genius fragments combine the genius name from GeniusManager with a
                            // fixed suffix and the prize count.
                            itemComp.NameLabel.GetComponent<UILabel>().text = GeniusManager.Instance.GetGeniusInfoById(Singleton<SignUpManager>.Instance.SignUpPrizeList[i].prizeID).GeniusName + "碎片x" + Singleton<SignUpManager>.Instance.SignUpPrizeList[i].prizeValue.ToString();
                            itemComp.PrizeItemIcon.GetComponent<UISprite>().spriteName = GeniusUIUtil.GetGeniusIconSprite(GeniusManager.Instance.GetGeniusInfoById(Singleton<SignUpManager>.Instance.SignUpPrizeList[i].prizeID));
                            prizeObjectList.Add(go);
                            itemComp.ItemID = i;
                        }
                        break;
                    default:
                        {
                            // Other prize types reuse the item template but leave its name and
                            // icon untouched, so only the number label is set.
                            GameObject go = GameObject.Instantiate(PrizeItemItem) as GameObject;
                            PubItemInQueue(go, i);
                            itemComp = go.GetComponent<SignUpPrizeItemUI>();
                            itemComp.IDLabel.GetComponent<UILabel>().text = (i + 1).ToString();
                            prizeObjectList.Add(go);
                            itemComp.ItemID = i;
                        }
                        break;
                }
            }

            for (int i = 0; i < prizeObjectList.Count; i++)
            {
                //用collider启用或禁用
                prizeObjectList[i].GetComponent<BoxCollider>().enabled = true;
                itemComp = prizeObjectList[i].GetComponent<SignUpPrizeItemUI>();
                itemComp.SetAlreadyGetTip(true);
                itemComp.ChooseK.SetActive(false);
                if (i >= Singleton<SignUpManager>.Instance.CurrentSignUpPositionID)
                {
                    itemComp.SetAlreadyGetTip(false);
                }
                if (i == Singleton<SignUpManager>.Instance.CurrentSignUpPositionID)
                {
                    itemComp.ChooseK.SetActive(true);
                    //用collider启用或禁用
                    prizeObjectList[i].GetComponent<BoxCollider>().enabled = true;
                }
            }
            Singleton<SignUpManager>.Instance.isUIInitialized = true;

        }


        /// <summary>
        /// Places cell ID in a five-column grid under PrizesGrid: the column is ID modulo 5 and the
        /// row is ID divided by 5. For ID 7 that is column 2, row 1, which with the defaults gives
        /// the local position (-222 + 2*114, 260 - 114) = (6, 146).
        /// </summary>
        public void PubItemInQueue(GameObject item, int ID)
        {
            int x = ID - ID / 5 * 5;
            int y = ID / 5;
            // Assigning transform.parent keeps the world position, so the scale and local position
            // are reset afterwards in the grid's own space.
            item.transform.parent = MMUIHelper.FindDeepChild(this.gameObject, "PrizesGrid");
            item.transform.localScale = new Vector3(1, 1, 1);
            item.transform.localPosition = new Vector3(PrizeGridInitialPosition.x + (x) * prizeGridDeltaX, PrizeGridInitialPosition.y - y * prizeGridDeltaY, 0);


        }

        /// <summary>
        /// Shows progress toward the current cumulative target. With TotalSignUpCount 3 and
        /// signUpTimeNeeded 7, the progress label reads "3/7", the target label reads "7", and the
        /// fill amount is 3/7, about 0.43. The chest and button sprites switch on
        /// IsTotalPrizeAvailable.
        /// </summary>
        public void RefreshTotalPrizeBar()
        {
            CurrentTotalPrizeLabel.GetComponent<UILabel>().text = Singleton<SignUpManager>.Instance.TotalSignUpCount.ToString() + "/" + Singleton<SignUpManager>.Instance.TotalSignUpPrizeList[Singleton<SignUpManager>.Instance.CurrentTotalSignUpPositionID].signUpTimeNeeded.ToString();
            TotalPrizeTargetLabel.GetComponent<UILabel>().text = Singleton<SignUpManager>.Instance.TotalSignUpPrizeList[Singleton<SignUpManager>.Instance.CurrentTotalSignUpPositionID].signUpTimeNeeded.ToString();
            TotalPrizeBar.GetComponent<UISprite>().fillAmount = (float)Singleton<SignUpManager>.Instance.TotalSignUpCount / (float)Singleton<SignUpManager>.Instance.TotalSignUpPrizeList[Singleton<SignUpManager>.Instance.CurrentTotalSignUpPositionID].signUpTimeNeeded;
            if (Singleton<SignUpManager>.Instance.IsTotalPrizeAvailable())
            {
                TotalPrizeChest.GetComponent<UISprite>().spriteName = "4.1_3_1";
                GetTotalPrizeButton.GetComponent<UISprite>().spriteName = "4.1_button_3_2";
            }
            else
            {
                TotalPrizeChest.GetComponent<UISprite>().spriteName = "4.1_3_2";
                GetTotalPrizeButton.GetComponent<UISprite>().spriteName = "4.1_button_3_1";
            }
        }

        void OnTotalPrizeButtonClick(GameObject button)
        {
            // Nothing is redrawn here; the bar updates from the change events handled in
            // UIResponceOnValueChange.
            Singleton<SignUpManager>.Instance.GetATotalSignUpPrize();
        }

        void OnTotalChestClick(GameObject button)
        {
            // The hint popup previews the current cumulative prize as a single reward of its
            // prizeValue, always typed as Diamond here.
            CommonRewardData ComRewardData = new CommonRewardData(CommonRewardType.Diamond, Singleton<SignUpManager>.Instance.TotalSignUpPrizeList[Singleton<SignUpManager>.Instance.CurrentTotalSignUpPositionID].prizeValue);
            List<CommonRewardData> ComRewardDataList = new List<CommonRewardData>();
            ComRewardDataList.Add(ComRewardData);
            MMUIManager.Instance.OpenWindow("ChestHintPopup"
                , MMUIHelper.Hash("RewardList", ComRewardDataList)
                );
        }

        void OnClosePageButtonClick(GameObject button)
        {
            MMUIManager.Instance.CloseWindow("SignUpWindow");
        }

        void OnCurrentPrizeGetClick(GameObject button)
        {
            // Nothing is redrawn here; the grid and bar update from the change events handled in
            // UIResponceOnValueChange.
            Singleton<SignUpManager>.Instance.GetASignUpPrize();
        }

        void OnTestButtonClick(GameObject button)
        {
            // Advances the sign-up day through SignUpManager. This handler is wired to the
            // TestButton found in LoadContent.
            Singleton<SignUpManager>.Instance.ChangeToANewDay();
        }

        /// <summary>
        /// Finds widgets by child name. Each must exist in the prefab, because .gameObject is read
        /// on every result.
        /// </summary>
        public override void LoadContent()
        {
            TotalPrizeTargetLabel = MMUIHelper.FindDeepChild(gameObject, "totalText").gameObject;
            CurrentTotalPrizeLabel = MMUIHelper.FindDeepChild(gameObject, "progressText").gameObject;
            TotalPrizeBar = MMUIHelper.FindDeepChild(gameObject, "ForeGround").gameObject;
            GetTotalPrizeButton = MMUIHelper.FindDeepChild(gameObject, "TotalPrizeButton").gameObject;
            GetPrizeButton = MMUIHelper.FindDeepChild(gameObject, "SignUpButton").gameObject;
            CloseButton = MMUIHelper.FindDeepChild(gameObject, "CloseButton").gameObject;
            TestButton = MMUIHelper.FindDeepChild(gameObject, "TestButton").gameObject;
            TotalPrizeChest = MMUIHelper.FindDeepChild(gameObject, "ChestIcon").gameObject;
        }
    }
}
