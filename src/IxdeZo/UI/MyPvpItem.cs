/*
 * Player's own arena card. It extends the shared player card with a rank label and, after the base
 * refresh, overwrites the class text with a prefixed version.
 */
using UnityEngine;
using FensaVel.UI;
// ReSharper disable once CheckNamespace
namespace IxdeZo.UI
{
    public class MyPvpItem : PlayerInfoItem
    {

        private UILabel label_rank;
        protected override void LoadContent()
        {
            base.LoadContent();
            label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
        }
        public override void RefreshUI()
        {
            base.RefreshUI();

            label_rank.text = "排名： "+ thisHeroInfo.CurrentPvpRank;
            label_heroType.text = MMUIHelper.BuildString("职业:  ", HeroUIUtil.GetHeroTypeDes(thisHeroInfo.HeroType,thisHeroInfo.UpgradeLevel));
        }
    }
}
