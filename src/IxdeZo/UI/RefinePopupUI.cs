/*
 * Opens on an equipment passed as "EquipInfo", but works on the hero's refine data for that
 * equipment's slot (PosRefineData by EquipPosition), so the level belongs to the slot, not the
 * item. RefreshUI draws the level, the points and the next cost. Refine checks IsLevelUpReady,
 * calls RefineRankUp at a rank cap or RefineLevelUp otherwise, and then redraws. Closing reopens
 * EquipDetailPopup with the same equipment.
 */
namespace IxdeZo.UI
{
    using System.Collections;
    using FensaVel.UI;
    using IxdeZo.Data;
    using UnityEngine;

    /// <summary>
    /// Refines the slot of the equipment passed as "EquipInfo": one level for its gold, or at a rank
    /// cap the rank-up for its gold and items; the quick refine levels every worn slot as far as the
    /// gold goes. Closing returns to the equipment's detail popup.
    /// </summary>
    public class RefinePopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        GameObject btn_refine;
        GameObject btn_quickRefine;
        UILabel label_equipName;
        UILabel label_level;
        UILabel label_cost;
        UILabel label_refinePoint;

        EquipInfo thisEquipInfo;

        public override void LoadContent()
        {
            base.LoadContent();
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_refine = MMUIHelper.FindDeepChild(gameObject, "btn_refine").gameObject;
            btn_quickRefine = MMUIHelper.FindDeepChild(gameObject, "btn_quickRefine").gameObject;
            label_equipName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_equipName");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_cost = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_cost");
            label_refinePoint = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_refinePoint");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = Close;
            UIEventListener.Get(btn_refine).onClick = Refine;
            UIEventListener.Get(btn_quickRefine).onClick = a =>
            {
                // The redraw is called directly because this window does not listen for data
                // events.
                User.Me.CurHero.QuickRefine();
                RefreshUI();
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Kept for Refine and for Close, which hands the same EquipInfo back to the detail
            // popup.
            thisEquipInfo = hash["EquipInfo"] as EquipInfo;
            RefreshUI();
        }

        void RefreshUI()
        {
            var info = User.Me.CurHero.PosRefineData[thisEquipInfo.EquipPosition];
            label_equipName.text = MMUIHelper.BuildString("+", info.CurLevel, " ", thisEquipInfo.Name);
            label_level.text = MMUIHelper.BuildString(info.CurLevel, "/", info.MaxLevel);
            label_refinePoint.text = EquipManager.Instance.GetPoint(info).ToString();
            var manager = Singleton<EquipRefineManager>.Instance;
            // Cost cases are checked in order. At the full max there is nothing left to pay, so
            // the label is empty. At a rank cap below it, the label shows the next rank's rank-up
            // gold; for example, CurRank 2 reads RefineRankUpDic[3]. Otherwise it shows the
            // level-up gold keyed by the current level.
            if (info.ReachFullMaxLevel)
            {
                label_cost.text = string.Empty;
            }
            else if (info.ReachMaxLevel)
            {
                label_cost.text = manager.RefineRankUpDic[info.CurRank + 1].GoldCost.ToString();
            }
            else
            {
                label_cost.text = manager.RefineGoldCostDic[info.CurLevel].ToString();
            }
            // Same test as the cost: the rank-up label appears only when a rank cap is reached but
            // the full max is not.
            MMUIHelper.FindDeepChild<UILabel>(btn_refine, "Label").text = info.ReachMaxLevel && !info.ReachFullMaxLevel ? "升阶" : "精炼";
        }

        void Refine(GameObject button)
        {
            var hero = User.Me.CurHero;
            var info = hero.PosRefineData[thisEquipInfo.EquipPosition];
            // When the step is not ready, one message explains why, checked in order: the full
            // max; then a level above the hero's level, which applies only below a rank cap;
            // otherwise missing materials. Nothing is spent on this path.
            if (!info.IsLevelUpReady())
            {
                if (info.ReachFullMaxLevel)
                {
                    MessageHelper.ShowShortMessage("已达到最高精炼等级");
                }
                else if (info.IsOverHeroLevel && !info.ReachMaxLevel)
                {
                    MessageHelper.ShowShortMessage("精炼等级不能超过英雄等级");
                }
                else
                {
                    MessageHelper.ShowShortMessage("材料不足");
                    // At a rank cap, an item short of the rank-up's cost shows where it comes from.
                    if (info.ReachMaxLevel)
                    {
                        // Each extra item whose held count is below the rank-up's need opens its
                        // own source popup, so two short items open two popups.
                        foreach (var cost in Singleton<EquipRefineManager>.Instance.RefineRankUpDic[info.CurRank + 1].ExtraCostList)
                        {
                            if (hero.ItemInfoList[cost.Key] < cost.Value)
                                MMUIManager.Instance.OpenWindow("ItemFromDetailPopup", MMUIHelper.Hash("ItemInfo", cost.Key));
                        }
                    }
                }
                return;
            }
            // At a rank cap the step is a rank-up, matching the costs RefreshUI showed; otherwise
            // it is a single level-up.
            if (info.ReachMaxLevel)
            {
                hero.RefineRankUp(thisEquipInfo.EquipPosition);
            }
            else
            {
                hero.RefineLevelUp(thisEquipInfo.EquipPosition);
            }
            RefreshUI();
        }

        void Close(GameObject button)
        {
            Singleton<MMUIManager>.Instance.CloseWindow(UIEnum.RefinePopup);
            // The detail popup was only hidden when this one opened; show it again with the new level.
            Singleton<MMUIManager>.Instance.OpenWindow(UIEnum.EquipDetailPopup, MMUIHelper.Hash("FromWindow", "HeroDetail", "EquipInfo", thisEquipInfo));
        }
    }
}
