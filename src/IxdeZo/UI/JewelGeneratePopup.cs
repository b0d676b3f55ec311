/*
 * Jewel-combining popup: it lists the jewels in the bag and the equipped ones, and a click on a
 * bag jewel adds it to the manager's melt list. That list is shown as three input slots plus the
 * next-level target and its price. The buttons only call JewelManager; redraws come from
 * value-change events, filtered by key in UIResponceOnValueChange and ignored while the window is
 * inactive. Item widgets move between the bag list, the equipped list and a shared pool, so a
 * widget freed by one list can be reused by the other. A JewelLevelUp event plays a two-stage
 * effect and refreshes the slots only when the second stage starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using IxdeZo.Data;
using FensaVel.UI;
using FensaVel;
using com.alriro.lib.core;
namespace IxdeZo.UI
{

    public class JewelGeneratePopup : MMUIBaseWindow, IValueChangeEventListener
    {
        GameObject btn_close;
        GameObject des_noEquip;
        Transform jewelList;
        Transform generateBg;
        GameObject label_line;
        GameObject btn_generate;
        GameObject btn_oneKeyGenerate;

        JewelGenerateItemUI jewelItem1;
        JewelGenerateItemUI jewelItem2;
        JewelGenerateItemUI jewelItem3;
        JewelGenerateItemUI targetJewelItem;
        UILabel label_generateTarget;

        UILabel label_price;
        List<JewelGenerateItemUI> JewelGenerateList = new List<JewelGenerateItemUI>();
        List<JewelItemUI> JewelBagsGameobjects = new List<JewelItemUI>();
        List<JewelItemUI> JewelEquipedGameobjects = new List<JewelItemUI>();
        /// <summary>
        /// Widgets whose count dropped to zero, shared by both lists; RefreshDic hands them out
        /// again before instantiating anything, and RefreshJewelList hides whatever is still here
        /// at its end.
        /// </summary>
        List<JewelItemUI> JewelPool = new List<JewelItemUI>();
        public GameObject jewelItem;
        [SerializeField]
        GameObject Hecheng1;
        [SerializeField]
        GameObject Hecheng2;
        GameObject effect1;
        GameObject effect2;
        /// <summary>
        /// Incremented on each GenerateEffect call; ShowEffect compares its own copy against it so
        /// only the newest effect run finishes.
        /// </summary>
        int playTimes = 0;

        #region 接口实现
        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {

            // Events arriving while the window is hidden are dropped; OnWindowOpen redraws both
            // areas itself.
            if (gameObject.activeSelf)
            {
                //刷新宝石列表
                if(key == "EquipJewel" || key == "UnEquipJewel"|| key=="UnloadAllJewel" || key == "UnloadOneEquipJewel" || key == "UnloadOneKindJewel"||key=="JewelChange" || key=="AutoJewelLevelUp")
                {
                    RefreshJewelList();
                }

                //刷新待合成列表
                if(key=="AddJewelToMeltList"||key=="ClearJewelList" || key == "AutoJewelLevelUp")
                {
                    // AutoJewelLevelUp also matches the first check, so a one-key combine redraws
                    // the lists and the slots at once, while a single JewelLevelUp leaves the slot
                    // refresh to ShowEffect.
                    RefreshGenerateJewels();
                }
                if(key=="JewelLevelUp")
                {
                    GenerateEffect();
                }
            }
        }
        #endregion

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register(UserDataEventManager.Instance);
            UIEventListener.Get(btn_close).onClick = ClosePage;
            // The button handlers only call the manager; any redraw happens through
            // UIResponceOnValueChange.
            UIEventListener.Get(btn_generate).onClick = delegate (GameObject go)
            {
                JewelManager.Instance.JewelLevelUp();
            };
            UIEventListener.Get(btn_oneKeyGenerate).onClick = delegate (GameObject go)
            {
                JewelManager.Instance.AutoJewelLevelUp();
            };
        }

        public override void LoadContent()
        {
            // Cleared first so a repeated LoadContent does not append the three slots a second
            // time.
            JewelGenerateList.Clear();

            des_noEquip = MMUIHelper.FindDeepChild(gameObject, "des_noEquip").gameObject;

            jewelList = MMUIHelper.FindDeepChild(gameObject, "jewelList");
            label_line = MMUIHelper.FindDeepChild(jewelList.gameObject, "label_line").gameObject;

            btn_generate = MMUIHelper.FindDeepChild(gameObject, "btn_generate").gameObject;
            btn_oneKeyGenerate = MMUIHelper.FindDeepChild(gameObject, "btn_oneKeyGenerate").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;

            label_generateTarget = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_generateTarget");

            jewelItem1 = MMUIHelper.FindDeepChild<JewelGenerateItemUI>(gameObject, "jewelItem1");
            jewelItem2 = MMUIHelper.FindDeepChild<JewelGenerateItemUI>(gameObject, "jewelItem2");
            jewelItem3 = MMUIHelper.FindDeepChild<JewelGenerateItemUI>(gameObject, "jewelItem3");
            targetJewelItem = MMUIHelper.FindDeepChild<JewelGenerateItemUI>(gameObject, "targetJewelItem");

            generateBg = MMUIHelper.FindDeepChild(gameObject, "generateBg");

            JewelGenerateList.Add(jewelItem1);
            JewelGenerateList.Add(jewelItem2);
            JewelGenerateList.Add(jewelItem3);

            // The price label sits under the generate button, so the search starts from there.
            label_price = MMUIHelper.FindDeepChild<UILabel>(btn_generate, "label_cost");
        }


        public override void OnWindowOpen(System.Collections.Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);

            // The melt list is emptied on every open, then both areas are redrawn directly instead
            // of waiting for events.
            JewelManager.Instance.ClearJewelList();
            RefreshGenerateJewels();
            RefreshJewelList();
            jewelList.GetComponent<UIScrollView>().ResetPosition();

            //每次打开界面，把宝石效果清除，免得一打开就显示效果
            if (effect1 != null && effect2 != null)
            {
                effect1.SetActive(false);
                effect2.SetActive(false);
            }
        }

        void ClosePage(GameObject btn)
        {
            MMUIManager.Instance.CloseWindow("JewelGeneratePopup");
        }

        void RefreshGenerateJewels()
        {
            List<JewelBaseInfo> jewInfoList = JewelManager.Instance.MeltJewelList;

            // An empty melt list blanks all three slots and the target, hides the target label and
            // shows a price of 0.
            if (jewInfoList.Count == 0)
            {
                label_generateTarget.gameObject.SetActive(false);
                foreach(JewelGenerateItemUI jewItem in JewelGenerateList)
                {
                    jewItem.SetThisJewel(null);

                }
                targetJewelItem.SetThisJewel(null);
                label_price.text = "0";
                return;
            }

            // Only the first entry is read: all three slots show the same jewel whatever the list
            // length, and the target is the entry one id higher, e.g. Id 5 gives AllJewelList[6].
            JewelBaseInfo singleJewelInfo = JewelManager.Instance.MeltJewelList[0];
            JewelBaseInfo targetJewel = JewelManager.Instance.AllJewelList[singleJewelInfo.Id + 1];
            int totalNum = JewelManager.Instance.MeltJewelList.Count;
           
            
            label_generateTarget.gameObject.SetActive(true);
            label_generateTarget.text = "合成目标："+ targetJewel.Name;

            foreach (JewelGenerateItemUI jewItem in JewelGenerateList)
            {
                jewItem.SetThisJewel(singleJewelInfo);

            }
            targetJewelItem.SetThisJewel(targetJewel);
            // The displayed cost is the input jewel's Price, not the target's.
            label_price.text = singleJewelInfo.Price.ToString();
        }

        //合成特效
        [Button]
        public void GenerateEffect()
        {
            // Both effect instances are created on first use under generateBg at fixed local
            // offsets and kept for later runs.
            if(effect1==null || effect2==null)
            {
                effect1 = GameObject.Instantiate<GameObject>(Hecheng1);
                effect1.transform.parent = generateBg;
                effect1.transform.localPosition = new Vector3(0, -313f,0);
                effect1.transform.localScale = Vector3.one;
                effect2 = GameObject.Instantiate<GameObject>(Hecheng2);
                effect2.transform.parent = generateBg;
                effect2.transform.localPosition = new Vector3(0, -79f, 0);
                effect2.transform.localScale = Vector3.one;
            }
            // Deactivating both first lets a repeated call restart the effect from its first
            // stage.
            effect1.SetActive(false);
            effect2.SetActive(false);
            playTimes++;
            StartCoroutine(ShowEffect(playTimes));
        }

        IEnumerator ShowEffect(int playTime)
        {
            effect1.SetActive(true);
            yield return new WaitForSeconds(0.4f);
            // Only the newest run continues: with two level-ups 0.2 s apart, the first coroutine
            // holds 1 while playTimes is already 2 after its 0.4 s wait, so only the second run
            // shows effect2 and refreshes the slots.
            if (playTime == playTimes)
            {
                effect2.SetActive(true);
                RefreshGenerateJewels();
            }
        }

        public void RefreshJewelList()
        {
            // A positive count in the bag, or failing that in the equipped list, is enough to show
            // the list; otherwise the empty notice replaces it and nothing else is rebuilt.
            bool isNoneJewel = true;
            foreach (KeyValuePair<int, int> data in JewelManager.Instance.JewelsBag)
            {
                if(data.Value>0)
                {
                    isNoneJewel = false;
                    break;
                }
            }
            if (isNoneJewel)
            {
                foreach (KeyValuePair<int, int> data in JewelManager.Instance.EquipedJewelList)
                {
                    if (data.Value>0)
                    {
                        isNoneJewel = false;
                        break;
                    }
                }
            }

            if(isNoneJewel)
            {
                des_noEquip.SetActive(true);
                jewelList.gameObject.SetActive(false);
                return;
            }
            else
            {
                des_noEquip.SetActive(false);
                jewelList.gameObject.SetActive(true);
            }
            //刷新背包里的宝石列表
            Dictionary<JewelBaseInfo, int> BagJewelDic = new Dictionary<JewelBaseInfo, int>();

            // Zero-count entries are kept in the dictionary so RefreshDic can move their existing
            // widgets to the pool.
            foreach (KeyValuePair<int, int> data in JewelManager.Instance.JewelsBag)
            {
                JewelBaseInfo info = JewelManager.Instance.AllJewelList[data.Key];

                BagJewelDic.Add(info, data.Value);
            }
            RefreshDic(BagJewelDic, JewelBagsGameobjects);

            // Six per row, 110 apart horizontally and 135 down per row: index 7 sits in column 1,
            // row 1, at (-165, 125).
            Vector3 startPos_Bag = new Vector3(-275f, 260f, 0);
            for (int i = 0; i < JewelBagsGameobjects.Count; i++)
            {
                JewelBagsGameobjects[i].transform.localPosition = startPos_Bag + new Vector3(110f * (i % 6), -135f * (i / 6), 0);
                // Copied into a per-iteration local so each click handler adds its own jewel.
                JewelBaseInfo jewel = JewelBagsGameobjects[i].thisJewelInfo;
                System.Action action = () =>
                {
                    JewelManager.Instance.AddJewelToMeltList(jewel);
                };
                JewelBagsGameobjects[i].SetClickDelegate(action);
            }
            //刷新装备栏里已装备的宝石
            int lineNum = 0;
            if (JewelBagsGameobjects.Count > 0)
            {
                // Bag rows rounded up: 7 jewels give (6 / 6) + 1 = 2 rows, an empty bag gives 0.
                lineNum = ((JewelBagsGameobjects.Count - 1) / 6) + 1;
            }
            // The divider and the equipped block move down 135 per bag row; with 2 rows the line
            // sits at y 10 and the equipped grid starts at y -80.
            label_line.transform.localPosition = new Vector3(0, 280f - lineNum * 135);
            Dictionary<JewelBaseInfo, int> EquipedJewelDic = new Dictionary<JewelBaseInfo, int>();

            foreach (KeyValuePair<int, int> data in JewelManager.Instance.EquipedJewelList)
            {
                JewelBaseInfo info = JewelManager.Instance.AllJewelList[data.Key];

                EquipedJewelDic.Add(info, data.Value);
            }
            RefreshDic(EquipedJewelDic, JewelEquipedGameobjects);

            Vector3 startPos_Equip = new Vector3(-275f, 190f - lineNum * 135, 0);
            for (int i = 0; i < JewelEquipedGameobjects.Count; i++)
            {
                JewelEquipedGameobjects[i].transform.localPosition = startPos_Equip + new Vector3(110f * (i % 6), -135f * (i / 6), 0);
                JewelBaseInfo jewel = JewelEquipedGameobjects[i].thisJewelInfo;
                System.Action action = () =>
                {
                    // Equipped jewels open the detail popup with Type "Other" instead of joining
                    // the melt list.
                    MMUIManager.Instance.OpenWindow("JewelDetailPopup", MMUIHelper.Hash(new object[] { "Type", "Other", "JewelInfo", jewel }));
                };
                JewelEquipedGameobjects[i].SetClickDelegate(action);
            }
            //回收池里的物体，失效
            for(int i = 0;i<JewelPool.Count;i++)
            {
                // Widgets RefreshDic just moved to the pool are still active until this point,
                // after both lists are rebuilt.
                JewelPool[i].gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// Matches widgets to entries by jewel Id. An existing widget gets the new count and, at
        /// zero or below, moves to the pool; a missing one is created only for a positive count.
        /// Widgets whose id is absent from the dictionary stay untouched. Because the bag is
        /// refreshed first, widgets it pools can be reused for equipped jewels in the same pass.
        /// </summary>
        void RefreshDic(Dictionary<JewelBaseInfo, int> BagJewelDic, List<JewelItemUI> targetList)
        {
            //背包显示
            foreach (KeyValuePair<JewelBaseInfo, int> item in BagJewelDic)
            {
                JewelItemUI jewel = targetList.Find(delegate (JewelItemUI t)
                {
                    return t.thisJewelInfo.Id == item.Key.Id;
                });
                if (jewel != null)
                {
                    jewel.SetJewelNum(item.Value);

                    //数量等于0，下次刷新将无效
                    if (item.Value <= 0)
                    {
                        targetList.Remove(jewel);
                        JewelPool.Add(jewel);
                    }
                    continue;
                }
                else
                {
                    //第一次打开时，数量可能为0
                    if(item.Value <=0)
                    {
                        continue;
                    }

                    //回收池里有物体则利用，无则生成新的物体。
                    if(JewelPool.Count>0)
                    {
                        JewelItemUI mpJewelItemUI = JewelPool[0];
                        JewelPool.Remove(mpJewelItemUI);
                        mpJewelItemUI.gameObject.SetActive(true);
                        mpJewelItemUI.SetItemInfo(item.Key, item.Value);
                        targetList.Add(mpJewelItemUI);
                    }
                    else
                    {
                        // New widgets are parented to the scroll list at 0.9 scale, and a
                        // UIDragScrollView is added when absent so dragging on a jewel scrolls the
                        // list.
                        GameObject mpJewelItem = GameObject.Instantiate(jewelItem);
                        mpJewelItem.transform.parent = jewelList;
                        mpJewelItem.transform.localScale = new Vector3(0.9f, 0.9f, 1);
                        mpJewelItem.GetComponent<JewelItemUI>().SetItemInfo(item.Key, item.Value);
                        if (mpJewelItem.GetComponent<UIDragScrollView>() == null)
                        {
                            mpJewelItem.AddComponent<UIDragScrollView>();
                        }
                        targetList.Add(mpJewelItem.GetComponent<JewelItemUI>());
                    }
                }
            }
            // Sorted after all changes, so the positions the caller assigns follow JewelComparer
            // order.
            targetList.Sort(new JewelItemUI.JewelComparer());
        }

    }
}
