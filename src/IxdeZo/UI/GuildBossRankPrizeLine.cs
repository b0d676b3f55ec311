/*
 * Fills one row of a guild boss rank reward list that shows two prizes, and opens a reward tip
 * when either prize frame is clicked. Awake finds the row's child objects by name and hooks both
 * frames' clicks. Init then stores the reward record and sets the rank text and the striped
 * background. For each prize slot it also picks which of three icons is visible and which sprites
 * the icon and its frame use. Both click handlers read the stored record, so Init has to run
 * before a frame is clicked. Slot one reads the RewardType1/ID1/Num1 fields and slot two the
 * matching 2 fields, with the same type strings in every switch.
 */
using UnityEngine;


namespace IxdeZo.UI
{
	public class GuildBossRankPrizeLine : MonoBehaviour 
	{
		/// <summary>
		/// Each slot has a generic icon, an item icon and a jewel icon; Init makes only one of the
		/// three active per slot.
		/// </summary>
		GameObject insLabel;
		GameObject prize1Icon;
		GameObject jewel1Icon;
		GameObject item1Icon;
		GameObject prize1K;
		GameObject prize1Label;
		GameObject prize2Icon;
		GameObject jewel2Icon;
		GameObject item2Icon;
		GameObject prize2K;
		GameObject prize2Label;
		GameObject bg;
		/// <summary>
		/// Reward record from the last Init; the click handlers build their tips from it.
		/// </summary>
		Data.GuildBossRankRewardData thisReward;

		/// <summary>
		/// Init and the click handlers use the fields LoadContent fills, so neither may run before
		/// Awake.
		/// </summary>
		void Awake ()
		{
			LoadContent();
		}

		void LoadContent ()
		{
			insLabel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"insLabel").gameObject;
			prize1Icon = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"prize1Icon").gameObject;
			jewel1Icon = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"jewel1Icon").gameObject;
			item1Icon = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"item1Icon").gameObject;
			prize1K = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"prize1K").gameObject;
			prize1Label = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"prize1Label").gameObject;
			prize2Icon = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"prize2Icon").gameObject;
			jewel2Icon = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"jewel2Icon").gameObject;
			item2Icon = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"item2Icon").gameObject;
			prize2K = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"prize2K").gameObject;
			prize2Label = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"prize2Label").gameObject;
			bg = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"bg").gameObject;
			// Clicks are taken on the frame objects prize1K and prize2K, whose sprites Init also
			// swaps per reward type.
			UIEventListener.Get(prize1K).onClick = ShowPrize1;
			UIEventListener.Get(prize2K).onClick = ShowPrize2;
		}

		/// <summary>
		/// Builds a CommonRewardData from slot one and hands it to
		/// RewardHelper.ShowCommonRewardTips. The data starts as Gold with amount 100, and a type
		/// string outside the six cases keeps that value; matching is exact and case-sensitive, so
		/// "Gold" would fall through to it.
		/// </summary>
		void ShowPrize1(GameObject button)
		{
			IxdeZo.Data.CommonRewardData data = new IxdeZo.Data.CommonRewardData(IxdeZo.Data.CommonRewardType.Gold,100);
			switch (thisReward.RewardType1 ) {
			case "diamond":
				data = new IxdeZo.Data.CommonRewardData(IxdeZo.Data.CommonRewardType.Diamond, thisReward.RewardNum1); 
				break;
			case "guildGold":
				data = new IxdeZo.Data.CommonRewardData(IxdeZo.Data.CommonRewardType.GuildGold, thisReward.RewardNum1); 
				break;
			case "gold":
				data = new IxdeZo.Data.CommonRewardData(IxdeZo.Data.CommonRewardType.Gold, thisReward.RewardNum1); 
				break;
			case "honor":
				data = new IxdeZo.Data.CommonRewardData(IxdeZo.Data.CommonRewardType.Honour, 
					thisReward.RewardNum1); 
				break;
			// Item and jewel rewards also pass the definition found by RewardID1 in the managers'
			// collections; the other types carry only the amount.
			case "item":
				data = new IxdeZo.Data.CommonRewardData(IxdeZo.Data.CommonRewardType.Item, Data.ItemManager.Instance.AllItemDic[thisReward.RewardID1],
					thisReward.RewardNum1); 
				break;
			case "jewel":
				data = new IxdeZo.Data.CommonRewardData(IxdeZo.Data.CommonRewardType.Jewel,
					Data.JewelManager.Instance.AllJewelList[thisReward.RewardID1],
					thisReward.RewardNum1); 
				break;
			}
			Data.RewardHelper.ShowCommonRewardTips(data);
		}

		/// <summary>
		/// Works like ShowPrize1 but reads RewardType2, RewardID2 and RewardNum2; a change to one
		/// handler's mapping must be copied to the other.
		/// </summary>
		void ShowPrize2(GameObject button)
		{
			IxdeZo.Data.CommonRewardData data = new IxdeZo.Data.CommonRewardData(IxdeZo.Data.CommonRewardType.Gold,100);
			switch (thisReward.RewardType2 ) {
			case "diamond":
				data = new IxdeZo.Data.CommonRewardData(IxdeZo.Data.CommonRewardType.Diamond, thisReward.RewardNum2); 
				break;
			case "guildGold":
				data = new IxdeZo.Data.CommonRewardData(IxdeZo.Data.CommonRewardType.GuildGold, thisReward.RewardNum2); 
				break;
			case "gold":
				data = new IxdeZo.Data.CommonRewardData(IxdeZo.Data.CommonRewardType.Gold, thisReward.RewardNum2); 
				break;
			case "honor":
				data = new IxdeZo.Data.CommonRewardData(IxdeZo.Data.CommonRewardType.Honour, 
					thisReward.RewardNum2); 
				break;
			case "item":
				data = new IxdeZo.Data.CommonRewardData(IxdeZo.Data.CommonRewardType.Item, Data.ItemManager.Instance.AllItemDic[thisReward.RewardID2],
					thisReward.RewardNum2); 
				break;
			case "jewel":
				data = new IxdeZo.Data.CommonRewardData(IxdeZo.Data.CommonRewardType.Jewel,
					Data.JewelManager.Instance.AllJewelList[thisReward.RewardID2],
					thisReward.RewardNum2); 
				break;
			}
			Data.RewardHelper.ShowCommonRewardTips(data);
		}

		/// <summary>
		/// Keeps data for the click handlers and redraws every part of the row from it; i only
		/// affects the background stripe.
		/// </summary>
		public void Init(Data.GuildBossRankRewardData data , int i)
		{
			thisReward = data;
			insLabel.GetComponent<UILabel> ().text = data.Rank;
			// bg is hidden first and shown only when i is odd: i = 3 gives 3 % 2 = 1 and a striped
			// row, while i = 4 gives none. In C# a negative odd i gives -1, so that row stays
			// unstriped.
			bg.SetActive (false);
			if (i % 2 == 1) {
				bg.SetActive (true);
			}
			// Each case activates one of the three slot-one icons and sets the frame sprite.
			// Currency types use fixed sprite names, while items and jewels ask ItemUIUtil or
			// JewelUIUtil using the definition for RewardID1. A type string that matches no case
			// leaves icon visibility and sprites as the row had them before.
			switch (data.RewardType1) {
			case "gold":
				prize1Icon.SetActive (true);
				item1Icon.SetActive (false);
				jewel1Icon.SetActive (false);
				prize1Icon.GetComponent<UISprite> ().spriteName = "ding_5_1";
				prize1K.GetComponent<UISprite> ().spriteName = "kuang_5";
				break;
			case "diamond":
				prize1Icon.SetActive (true);
				item1Icon.SetActive (false);
				jewel1Icon.SetActive (false);
				prize1Icon.GetComponent<UISprite> ().spriteName = "ding_5_2";
				prize1K.GetComponent<UISprite> ().spriteName = "kuang_1";
				break;
			case "guildGold":
				prize1Icon.SetActive (true);
				item1Icon.SetActive (false);
				jewel1Icon.SetActive (false);
				prize1Icon.GetComponent<UISprite> ().spriteName = "ding_5_15";
				prize1K.GetComponent<UISprite> ().spriteName = "kuang_1";
				break;
			case "honor":
				prize1Icon.SetActive (true);
				item1Icon.SetActive (false);
				jewel1Icon.SetActive (false);
				prize1Icon.GetComponent<UISprite> ().spriteName = "ding_5_3";
				prize1K.GetComponent<UISprite> ().spriteName = "kuang_4";
				break;
			case "item":
				prize1Icon.SetActive (false);
				item1Icon.SetActive (true);
				jewel1Icon.SetActive (false);
				item1Icon.GetComponent<UISprite> ().spriteName = 
					ItemUIUtil.GetItemSpriteName (Data.ItemManager.Instance.AllItemDic [thisReward.RewardID1]);
				prize1K.GetComponent<UISprite> ().spriteName = 
					ItemUIUtil.GetItemFrameSpriteName (Data.ItemManager.Instance.AllItemDic [thisReward.RewardID1]);
					
				break;
			case "jewel":
				prize1Icon.SetActive (false);
				item1Icon.SetActive (false);
				jewel1Icon.SetActive (true);
				jewel1Icon.GetComponent<UISprite> ().spriteName = 
					JewelUIUtil.GetJewelSpriteName (Data.JewelManager.Instance.AllJewelList [thisReward.RewardID1]);
				prize1K.GetComponent<UISprite> ().spriteName = 
					JewelUIUtil.GetJewelFrameName (Data.JewelManager.Instance.AllJewelList [thisReward.RewardID1]);
				break;
			}
			// The amount is written for every type, including unmatched ones: "x" followed by the
			// number, so RewardNum1 = 50 shows "x50".
			prize1Label.GetComponent<UILabel> ().text = "x"+data.RewardNum1.ToString();
			// Slot two repeats the slot-one mapping with the 2 objects and fields; when adding a
			// type, keep both switches and both click handlers in step.
			switch (data.RewardType2) {
			case "gold":
				prize2Icon.SetActive (true);
				item2Icon.SetActive (false);
				jewel2Icon.SetActive (false);
				prize2Icon.GetComponent<UISprite> ().spriteName = "ding_5_1";
				prize2K.GetComponent<UISprite> ().spriteName = "kuang_5";
				break;
			case "diamond":
				prize2Icon.SetActive (true);
				item2Icon.SetActive (false);
				jewel2Icon.SetActive (false);
				prize2Icon.GetComponent<UISprite> ().spriteName = "ding_5_2";
				prize2K.GetComponent<UISprite> ().spriteName = "kuang_1";
				break;
			case "guildGold":
				prize2Icon.SetActive (true);
				item2Icon.SetActive (false);
				jewel2Icon.SetActive (false);
				prize2Icon.GetComponent<UISprite> ().spriteName = "ding_5_15";
				prize2K.GetComponent<UISprite> ().spriteName = "kuang_1";
				break;
			case "honor":
				prize2Icon.SetActive (true);
				item2Icon.SetActive (false);
				jewel2Icon.SetActive (false);
				prize2Icon.GetComponent<UISprite> ().spriteName = "ding_5_3";
				prize2K.GetComponent<UISprite> ().spriteName = "kuang_4";
				break;
			case "item":
				prize2Icon.SetActive (false);
				item2Icon.SetActive (true);
				jewel2Icon.SetActive (false);
				item2Icon.GetComponent<UISprite> ().spriteName =
					ItemUIUtil.GetItemSpriteName (Data.ItemManager.Instance.AllItemDic [thisReward.RewardID2]);
				prize2K.GetComponent<UISprite> ().spriteName = 
					ItemUIUtil.GetItemFrameSpriteName (Data.ItemManager.Instance.AllItemDic [thisReward.RewardID2]);

				break;
			case "jewel":
				prize2Icon.SetActive (false);
				item2Icon.SetActive (false);
				jewel2Icon.SetActive (true);
				jewel2Icon.GetComponent<UISprite> ().spriteName = 
					JewelUIUtil.GetJewelSpriteName (Data.JewelManager.Instance.AllJewelList [thisReward.RewardID2]);
				prize2K.GetComponent<UISprite> ().spriteName = 
					JewelUIUtil.GetJewelFrameName (Data.JewelManager.Instance.AllJewelList [thisReward.RewardID2]);
				break;

			}
			prize2Label.GetComponent<UILabel> ().text = "x"+data.RewardNum2.ToString();
		}
	}
}
