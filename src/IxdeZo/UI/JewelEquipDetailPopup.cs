/*
 * Details one equipment position: the equipped item's icon and refine-level name, its socketed
 * jewels, and the attributes those jewels add. `OnWindowOpen` takes the position's dictionary from
 * `EquipJewelDic` and runs `RefreshEquip`, then `RefreshJewel`. The window subscribes to
 * `UserDataEventManager`, and equip or unload events while active rerun `RefreshJewel`, which
 * redraws the slots and the attribute text. Two buttons unload jewels: one for this position only,
 * one for all positions after a confirmation popup.
 */
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.UI
{
    public class JewelEquipDetailPopup : MMUIBaseWindow
    {
        GameObject btn_close, jewelIcon, jewelBg ,btn_all , btn_oneKey;
        UILabel equipName, label_super;
        Transform jewelDes;
        public GameObject colorAttriPrefab;
        /// <summary>
        /// Dictionary fetched from `EquipJewelDic` at open time. It is enumerated in order to fill
        /// `jewels`.
        /// </summary>
        Dictionary<int, JewelBaseInfo> jewelDic = new Dictionary<int, JewelBaseInfo>();
        [SerializeField]
        JewelItemHelper[] jewels;

        EquipPos thisPos;

        /// <summary>
        /// Local positions for the attribute entries, used in enumeration order. The fourth entry
        /// sits 30 units lower than the first.
        /// </summary>
        Vector3[] jeweliPos = new Vector3[] {new Vector3(63f, 0f, 0f) , new Vector3(186f, 0f, 0f) ,new Vector3(-315f, 0f, 0f) , new Vector3(63f, -30f, 0f) };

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
                // Reacts to both single-jewel changes and the three unload variants, since each
                // can change this position's sockets.
                if (key == "EquipJewel" || key == "UnEquipJewel" || key == "UnloadAllJewel" || key == "UnloadOneEquipJewel" || key == "UnloadOneKindJewel")
                {
                    RefreshJewel();
                }
            }
        }

        public override void LoadContent()
        {
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            jewelIcon = MMUIHelper.FindDeepChild(gameObject, "jewelIcon").gameObject;
            jewelBg = MMUIHelper.FindDeepChild(gameObject, "jewelBg").gameObject;
            equipName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "equipName");
            jewelDes = MMUIHelper.FindDeepChild(gameObject, "jewelDes");
            btn_all = MMUIHelper.FindDeepChild(gameObject, "btn_all").gameObject;
            btn_oneKey = MMUIHelper.FindDeepChild(gameObject, "btn_oneKey").gameObject;
            label_super = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_super");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = ClosePage;
            UIEventListener.Get(btn_oneKey).onClick = delegate(GameObject go) {
                // Captures the field `thisPos`, so it unloads whichever position the window was
                // last opened with.
                Singleton<JewelManager>.Instance.UnloadOneEquipJewel(thisPos);
            };
            UIEventListener.Get(btn_all).onClick = UnLoadAll;
            Register(Singleton<UserDataEventManager>.Instance);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        public void ClosePage(GameObject btn)
        {
            MMUIManager.Instance.CloseWindow("JewelEquipDetailPopup");
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            foreach (JewelItemHelper item in jewels)
            {
                item.gameObject.SetActive(false);
            }
            if (hash.Contains("EquipPos"))
            {
                thisPos = (EquipPos)hash["EquipPos"];
                // `thisPos` and `jewelDic` change only when "EquipPos" is passed. Otherwise the
                // previous position is shown again.
                jewelDic = Singleton<JewelManager>.Instance.EquipJewelDic[thisPos];
            }
            RefreshEquip();
            RefreshJewel();
        }

        void RefreshEquip()
        {
            EquipInfo thisEquip = User.Me.CurHero.EquipedList[thisPos];
            jewelIcon.GetComponent<UISprite>().spriteName = EquipUIUtil.GetEquipSpriteName(thisEquip);
            MMUIHelper.FindDeepChild<UISprite>(jewelIcon, "frame").spriteName = EquipUIUtil.GetEquipFrameSpriteName(thisEquip);
            // Builds "+level name" from the refine data, e.g. level 3 on an item named Sword gives
            // "+3 Sword".
            equipName.text = "+" + User.Me.CurHero.PosRefineData[thisPos].CurLevel.ToString() + " " + thisEquip.Name;
        }

        void GenerateDes()
        {
            // Old entries are destroyed first so repeated refreshes don't stack duplicates.
            MMUIHelper.DestroyAllChildren(jewelDes);
            Dictionary<FLAttri, float> dic = Singleton<JewelManager>.Instance.GetJewelPosAttribute(thisPos).GetNonEmptyAttriList();
            // Rounds the entry count up to rows of three: 0 gives 0, 3 gives 1, 4 gives 2.
            int line = (dic.Count + 2) / 3;
            int index = 0;
            foreach (var item in dic)
            {
                FLAttri attri = item.Key;
                float value = item.Value;
                GameObject attriObj = Instantiate(colorAttriPrefab) as GameObject;
				// After parenting, scale, rotation and position are set in `jewelDes`'s local
				// space.
				attriObj.transform.SetParent(jewelDes);
                attriObj.transform.localScale = Vector3.one;
                attriObj.transform.localRotation = Quaternion.identity;
                attriObj.transform.localPosition = jeweliPos[index];
                attriObj.GetComponent<ColorAttriUI>().SetAttri(attri, value);
                attriObj.GetComponent<ColorAttriUI>().SetDepth(15);
                index++;
            }

            SuperJewelInfo superJewel = Singleton<JewelManager>.Instance.GetSuperJewelPos(thisPos);
            if (superJewel != null)
            {
                label_super.gameObject.SetActive(true);
                // Shifts the super label 30 units down per attribute row. With two rows it lands
                // at (-84, -168, 0).
                label_super.transform.localPosition = new Vector3(-84, -108, 0) + new Vector3(0, -30 * line, 0);
                label_super.text = superJewel.ShowDescribe;
            }
            else
            {
                label_super.gameObject.SetActive(false);
            }
        }

        void RefreshJewel()
        {
            // All slots are hidden first, then the first `jewelDic.Count` slots are shown. Each
            // gets a 1-based slot number (index + 1).
            foreach (JewelItemHelper slot in jewels)
            {
                slot.gameObject.SetActive(false);
            }
            int index = 0;
            foreach (var item in jewelDic)
            {
                jewels[index].gameObject.SetActive(true);
                jewels[index].SetThisJewel(item.Value, thisPos, index + 1);
                index++;
            }
            jewelBg.GetComponent<UIGrid>().enabled = true;
            GenerateDes();
        }

        void UnLoadAll(GameObject btn)
        {
            // With no equipped jewel records, a short message is shown and no window is closed.
            if (Singleton<JewelManager>.Instance.EquipedJewelRecords.Count == 0)
            {
                MessageHelper.ShowShortMessage(new string[] { "没有装备宝石！" });
                return;
            }
            // Both detail windows close before the confirmation opens. The unload itself runs only
            // if the popup invokes "action_yes".
            if (MMUIManager.Instance.IsWindowOpen("EquipDetailPopup"))
            {
                MMUIManager.Instance.CloseWindow("EquipDetailPopup");
            }
            if (MMUIManager.Instance.IsWindowOpen("JewelEquipDetailPopup"))
            {
                MMUIManager.Instance.CloseWindow("JewelEquipDetailPopup");
            }
            ShowWashMessage();
        }

        void ShowWashMessage()
        {
            // The action is deferred. `UnloadAllJewel` runs only when the confirmation popup calls
            // it.
            System.Action action = () =>
            {
                Singleton<JewelManager>.Instance.UnloadAllJewel();
            };

            string contentText = "是否将装备上所有宝石全部卸下？";
            // `MMUIHelper.Hash` receives alternating keys and values: the message text and the
            // yes-callback.
            MMUIManager.Instance.OpenWindow("NormalMessagePopup", MMUIHelper.Hash("content", (object)contentText, "action_yes", (object)action));
        }
    }
}
