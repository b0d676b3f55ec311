using UnityEngine;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

/// <summary>
/// First-purchase page: one row with the first-purchase rewards, claimable once a purchase has
/// gone through.
/// </summary>
public class FirstBuyPageUI : BaseSecondPage
{
	private SingleActivityItemUI item = null;

	private void LoadContent()
	{
		item = MMUIHelper.FindDeepChild<SingleActivityItemUI>(this.gameObject, "item");
		label_timecount = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_timecount");
	}

	public void Awake()
	{
		LoadContent();
		ActivityTips = "1.活动期间，首次充值任意金额即可获得首充礼包。\r\n2.首充礼包只能领取一次。";
	}

	public override void RefreshUI()
	{
		item.SetThisActivity(Singleton<EDActivityManager>.Instance.FirstBuyActivity, "首充礼包");
	}
}
