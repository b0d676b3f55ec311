/*
 * Runs two pages over the current hero's equipment, and only one page is active at a time. The
 * melt page keeps a set of chosen colours, and each refresh recomputes the matching bag items,
 * their count and their total melt value through EquipManager. The make page reads slots 1 to 3 of
 * the hero's MakeEquipList and MakeEquipMeltCost, pays from MeltValue, moves the item into the bag
 * and has EquipManager roll a replacement. The "From" value stored on open decides where the close
 * button leads.
 */
namespace IxdeZo.UI
{
    using System.Collections;
    using System.Collections.Generic;
    using FensaVel.UI;
    using IxdeZo.Data;
    using UnityEngine;

    /// <summary>
    /// The melt page melts the bag's equipment of the chosen colours into melt value (each piece may
    /// give a new one of the next colour); the make page ("SelectPage" "Make") spends melt value on
    /// one of the hero's three forge pieces, which is then rolled anew.
    /// </summary>
    public class MeltWindowUI : MMUIBaseWindow
    {
        /// <summary>
        /// The colour buttons are found by the enum name, e.g. EquipColor.Blue gives "btn_Blue".
        /// </summary>
        static readonly EquipColor[] Colors = { EquipColor.White, EquipColor.Green, EquipColor.Blue, EquipColor.Purple, EquipColor.Gold };

        GameObject btn_close;
        GameObject btn_meltPage;
        GameObject btn_makePage;
        GameObject page_melt;
        GameObject page_make;
        GameObject btn_melt;
        UILabel label_meltValue;
        UILabel label_meltNum;
        UILabel label_getValue;

        readonly Dictionary<EquipColor, GameObject> colorChecks = new Dictionary<EquipColor, GameObject>();
        readonly HashSet<EquipColor> selectedColors = new HashSet<EquipColor>();
        string from;

        public override void LoadContent()
        {
            base.LoadContent();
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_meltPage = MMUIHelper.FindDeepChild(gameObject, "btn_meltPage").gameObject;
            btn_makePage = MMUIHelper.FindDeepChild(gameObject, "btn_makePage").gameObject;
            page_melt = MMUIHelper.FindDeepChild(gameObject, "meltPage").gameObject;
            page_make = MMUIHelper.FindDeepChild(gameObject, "makePage").gameObject;
            btn_melt = MMUIHelper.FindDeepChild(page_melt, "btn_melt").gameObject;
            label_meltValue = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_meltValue");
            label_meltNum = MMUIHelper.FindDeepChild<UILabel>(page_melt, "label_meltNum");
            label_getValue = MMUIHelper.FindDeepChild<UILabel>(page_melt, "label_getValue");
            foreach (var color in Colors)
            {
                colorChecks[color] = MMUIHelper.FindDeepChild(page_melt, "btn_" + color).gameObject;
            }
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // Only a From of exactly "Bag" returns to BagWindow. An empty or any other value opens
            // CastleWindow.
            UIEventListener.Get(btn_close).onClick = a => { Singleton<MMUIManager>.Instance.OpenWindow(from == "Bag" ? "BagWindow" : "CastleWindow"); };
            UIEventListener.Get(btn_meltPage).onClick = a => { SelectPage(false); };
            UIEventListener.Get(btn_makePage).onClick = a => { SelectPage(true); };
            UIEventListener.Get(btn_melt).onClick = Melt;
            foreach (var color in Colors)
            {
                var thisColor = color;
                UIEventListener.Get(colorChecks[color]).onClick = a =>
                {
                    // Remove returns false when the colour is absent, so this single call toggles
                    // it: a chosen colour is dropped and an unchosen one is added.
                    if (!selectedColors.Remove(thisColor))
                    {
                        selectedColors.Add(thisColor);
                    }
                    RefreshMeltPage();
                };
            }
            // Slots are numbered 1 to 3 and index MakeEquipList and MakeEquipMeltCost directly, so
            // this window reads only indexes 1 to 3 of them.
            for (int slot = 1; slot <= 3; slot++)
            {
                var thisSlot = slot;
                UIEventListener.Get(MMUIHelper.FindDeepChild(MMUIHelper.FindDeepChild(page_make, "make_" + slot).gameObject, "btn_make").gameObject).onClick = a => { Make(thisSlot); };
            }
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // A missing key becomes an empty string, which sends the close button to CastleWindow.
            from = hash.ContainsKey("From") ? hash["From"] as string : string.Empty;
            // The choice is cleared on every open, so a reopened window starts with no colours and
            // nothing to melt.
            selectedColors.Clear();
            // Any value other than "Make", or no key at all, opens the melt page.
            SelectPage(hash.ContainsKey("SelectPage") && (hash["SelectPage"] as string) == "Make");
        }

        void SelectPage(bool make)
        {
            page_melt.SetActive(!make);
            page_make.SetActive(make);
            if (make)
            {
                RefreshMakePage();
            }
            else
            {
                RefreshMeltPage();
            }
        }

        List<EquipInfo> GetSelectedEquip()
        {
            // FindAll builds a new list, so Melt works on a snapshot taken before the bag changes.
            return User.Me.CurHero.BagEquipList.FindAll(equip => selectedColors.Contains(equip.EquipColor));
        }

        void RefreshMeltPage()
        {
            label_meltValue.text = User.Me.CurHero.MeltValue.ToString();
            foreach (var pair in colorChecks)
            {
                MMUIHelper.FindDeepChild(pair.Value, "check").gameObject.SetActive(selectedColors.Contains(pair.Key));
            }
            var list = GetSelectedEquip();
            label_meltNum.text = list.Count.ToString();
            // This is the same sum Melt reports, so the preview and the result message agree.
            label_getValue.text = Singleton<EquipManager>.Instance.GetTotalMeltValue(list).ToString();
        }

        void Melt(GameObject button)
        {
            var list = GetSelectedEquip();
            if (list.Count == 0)
            {
                MessageHelper.ShowShortMessage("请选择要熔炼的装备");
                return;
            }
            // The value is taken from the list before MeltSomeEquip runs. The message then shows
            // this sum first, followed by one line per new item returned.
            var value = Singleton<EquipManager>.Instance.GetTotalMeltValue(list);
            var newEquipList = Singleton<EquipManager>.Instance.MeltSomeEquip(list);
            var messages = new List<string> { "获得熔炼值" + value };
            foreach (var equip in newEquipList)
            {
                messages.Add("获得新装备：" + equip.Name);
            }
            MessageHelper.ShowShortMessage(messages.ToArray());
            // Redrawing recomputes from the bag, so the melted pieces drop out of the count and
            // the new melt value shows.
            RefreshMeltPage();
        }

        void RefreshMakePage()
        {
            var hero = User.Me.CurHero;
            label_meltValue.text = hero.MeltValue.ToString();
            for (int slot = 1; slot <= 3; slot++)
            {
                // A hero who never made anything has empty forge slots: roll them now.
                if (hero.MakeEquipList[slot] == null)
                {
                    // The slot is read again below, so a freshly rolled piece is shown in the same
                    // pass.
                    Singleton<EquipManager>.Instance.CreateEquipToMake(slot);
                }
                var info = new MakeEquipInfo(hero.MakeEquipList[slot], hero.MakeEquipMeltCost[slot]);
                var item = MMUIHelper.FindDeepChild(page_make, "make_" + slot).gameObject;
                // The name line is built as name, colour enum name and display level, e.g. "Sword
                // Blue Lv12".
                MMUIHelper.FindDeepChild<UILabel>(item, "label_name").text = MMUIHelper.BuildString(info.EquipToMake.Name, " ", info.EquipToMake.EquipColor, " Lv", info.EquipToMake.DisplayLevel);
                MMUIHelper.FindDeepChild<UILabel>(item, "label_cost").text = info.MeltValueCost.ToString();
            }
        }

        void Make(int slot)
        {
            var hero = User.Me.CurHero;
            var info = new MakeEquipInfo(hero.MakeEquipList[slot], hero.MakeEquipMeltCost[slot]);
            // Both checks come before any change, so a refused make spends nothing.
            if (hero.MeltValue < info.MeltValueCost)
            {
                MessageHelper.ShowShortMessage("熔炼值不足");
                return;
            }
            if (hero.IsBagFull)
            {
                MessageHelper.ShowShortMessage("背包已满");
                return;
            }
            // The cost is subtracted as an int, e.g. 500 melt value minus a cost of 120 leaves
            // 380.
            hero.MeltValue = (int)hero.MeltValue - info.MeltValueCost;
            hero.AddNewEquipToBag(info.EquipToMake);
            MessageHelper.ShowShortMessage("打造成功：" + info.EquipToMake.Name);
            // The slot is rerolled only after the made piece is in the bag. The refresh then shows
            // the new piece and its cost.
            Singleton<EquipManager>.Instance.CreateEquipToMake(slot);
            RefreshMakePage();
        }
    }
}
