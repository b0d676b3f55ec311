/*
 * Challenger card on the arena page. It extends the shared player card with a rank label and a
 * challenge button that starts a PVP match against the stored opponent.
 */
using UnityEngine;
using IxdeZo.UI;
using IxdeZo.Data;
using FensaVel.UI;
// ReSharper disable once CheckNamespace
public class OpponentInfoItem : PlayerInfoItem
{
    private GameObject btn_challenge;
    private UILabel label_rank;
    protected override void Awake()
    {
        // base.Awake runs the overridden LoadContent, so btn_challenge is found before its handler
        // is set.
        base.Awake();
        UIEventListener.Get(btn_challenge).onClick = o => Singleton<PvpManager>.Instance.StartPvp(thisHeroInfo);
    }

    protected override void LoadContent()
    {
        base.LoadContent();
        btn_challenge = MMUIHelper.FindDeepChild(gameObject, "btn_challenge").gameObject;
        label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
    }

    public override void RefreshUI()
    {
        base.RefreshUI();
        label_rank.text = "排名： " + thisHeroInfo.CurrentPvpRank;
        label_heroType.text = MMUIHelper.BuildString("职业:  ", HeroUIUtil.GetHeroTypeDes(thisHeroInfo.HeroType,thisHeroInfo.UpgradeLevel));
    }
}
