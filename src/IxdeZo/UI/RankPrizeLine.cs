/*
 * Renders one row of a rank prize table. Awake looks up its child widgets by name and hooks clicks
 * on the two prize frames. Init then fills the rank label, the stripe background and both prize
 * icons from a RankPrizeInfo. A click on either frame turns that prize's type and value into a
 * CommonRewardData and shows it in a tip popup. Init must run before either frame is clicked,
 * because both click handlers read the prize it stores.
 */
using UnityEngine;
using IxdeZo.Data;

namespace IxdeZo.UI
{
	public class RankPrizeLine : MonoBehaviour 
	{
		private GameObject insLabel; 
		private GameObject prize1Icon;
		private GameObject prize1K;
		private GameObject prize1Label;
		private GameObject prize2Icon;
		private GameObject prize2K;
		private GameObject prize2Label;
		GameObject bg;
		
		/// <summary>
		/// Set by Init and read by both click handlers. It stays null until Init runs, so a click
		/// before then fails when it reads prize.PrizeType1 or PrizeType2.
		/// </summary>
		RankPrizeInfo prize;
		
		void Awake () 
		{
			
			LoadContent();
		}
		
		/// <summary>
		/// Each lookup is dereferenced straight away with .gameObject, so the prefab must contain a
		/// child with every one of these names.
		/// </summary>
		private void LoadContent()
  		{ 
			insLabel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"insLabel").gameObject;
			prize1Icon = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"prize1Icon").gameObject;
			prize1K = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"prize1K").gameObject;
			prize1Label = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"prize1Label").gameObject;
			prize2Icon = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"prize2Icon").gameObject;
			prize2K = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"prize2K").gameObject;
			prize2Label = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"prize2Label").gameObject;
			bg = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"bg").gameObject;
			// The click handlers sit on the prize frames, not on the icons. UIEventListener.Get
			// adds a listener or reuses the existing one, and assigning onClick replaces any
			// earlier handler.
			UIEventListener.Get(prize1K).onClick = ShowPrize1;
			UIEventListener.Get(prize2K).onClick = ShowPrize2;
		}
		
		private void ShowPrize1(GameObject button)
		{ 
			// This value is used only when PrizeType1 matches none of the cases below; every
			// listed case replaces it.
			CommonRewardData temp = new CommonRewardData(CommonRewardType.Gold,100);
			switch(prize.PrizeType1)
			{
				case RankPrizeType.diamond:
					temp = new CommonRewardData(CommonRewardType.Diamond,prize.PrizeValue1);
				break;
					
				case RankPrizeType.fashionGold:
					// An item-type prize looks up an item definition from the item manager by a
					// fixed key and passes PrizeValue1 along with it.
					temp = new CommonRewardData(CommonRewardType.Item,Singleton<ItemManager>.Instance.AllItemDic[1],prize.PrizeValue1);
				break;
					
				case RankPrizeType.gold:
					temp = new CommonRewardData(CommonRewardType.Gold,prize.PrizeValue1);
				break;
					
				case RankPrizeType.honor:
					temp = new CommonRewardData(CommonRewardType.Honour,prize.PrizeValue1);
				break;
					
				case RankPrizeType.levelTicket:
					temp = new CommonRewardData(CommonRewardType.Item,Singleton<ItemManager>.Instance.AllItemDic[20],prize.PrizeValue1);
				break;
			}
			RewardHelper.ShowCommonRewardTips(temp);
		}
		
		/// <summary>
		/// Does the same as ShowPrize1 for the second prize slot, reading PrizeType2 and
		/// PrizeValue2 instead.
		/// </summary>
		private void ShowPrize2(GameObject button)
		{
			CommonRewardData temp = new CommonRewardData(CommonRewardType.Gold,100);
			switch(prize.PrizeType2)
			{
				case RankPrizeType.diamond:
					temp = new CommonRewardData(CommonRewardType.Diamond,prize.PrizeValue2);
				break;
					
				case RankPrizeType.fashionGold:
					temp = new CommonRewardData(CommonRewardType.Item,Singleton<ItemManager>.Instance.AllItemDic[1],prize.PrizeValue2);
				break;
					
				case RankPrizeType.gold:
					temp = new CommonRewardData(CommonRewardType.Gold,prize.PrizeValue2);
				break;
					
				case RankPrizeType.honor:
					temp = new CommonRewardData(CommonRewardType.Honour,prize.PrizeValue2);
				break;
					
				case RankPrizeType.levelTicket:
					temp = new CommonRewardData(CommonRewardType.Item,Singleton<ItemManager>.Instance.AllItemDic[20],prize.PrizeValue2);
				break;
			}
			RewardHelper.ShowCommonRewardTips(temp);
		}
		
		/// <summary>
		/// i is the row's position in its list. Rows 0, 1 and 2 each get their own colour tag
		/// around the grade, every later row shares one colour tag, and the parity of i decides the
		/// background stripe.
		/// </summary>
		public void Init(RankPrizeInfo inInfo,int i)
		{
			prize = inInfo;
			switch(i)
			{
				case 0:
					// The grade is wrapped in an NGUI colour tag, [RRGGBBAA] followed by [-], so
					// only the grade text is tinted.
					insLabel.GetComponent<UILabel>().text = "第[F2CE70FF]"+inInfo.Grade+"[-]名";//F2CE70FF
				break;
					
				case 1:
					insLabel.GetComponent<UILabel>().text = "第[BC56EFFF]"+inInfo.Grade+"[-]名";//BC56EFFF
				break;
					
				case 2:
					insLabel.GetComponent<UILabel>().text = "第[25ADF1FF]"+inInfo.Grade+"[-]名";//25ADF1FF
				break;
					
				default:
					insLabel.GetComponent<UILabel>().text = "[64FD53FF]"+inInfo.Grade+"[-]名";//64FD53FF
				break;
			}
			
			// The background is hidden first and shown again on even rows. This gives alternating
			// stripes: rows 0, 2 and 4 show bg, rows 1, 3 and 5 do not, whatever state the prefab
			// started in.
			bg.SetActive(false);
			if(i%2 == 0)
			{
				bg.SetActive(true);
			}
			
			// Each prize type sets both an icon sprite and a frame sprite. A type with no case
			// leaves whatever sprite names the widgets already had.
			switch(inInfo.PrizeType1)
			{ 
				case RankPrizeType.gold: 
					prize1Icon.GetComponent<UISprite>().spriteName = "ding_5_1";
					prize1K.GetComponent<UISprite>().spriteName = "kuang_5";
				break;
				
				case RankPrizeType.diamond: 
					prize1Icon.GetComponent<UISprite>().spriteName = "ding_5_2";
					prize1K.GetComponent<UISprite>().spriteName = "kuang_1";
				break;
				
				case RankPrizeType.fashionGold: 
					prize1Icon.GetComponent<UISprite>().spriteName = "ding_5_4";
					prize1K.GetComponent<UISprite>().spriteName = "kuang_1";
				break;
				
				case RankPrizeType.honor: 
					prize1Icon.GetComponent<UISprite>().spriteName = "ding_5_3";
					prize1K.GetComponent<UISprite>().spriteName = "kuang_4";
				break;
				
				case RankPrizeType.levelTicket: 
					prize1Icon.GetComponent<UISprite>().spriteName = "ding_5_6";
					prize1K.GetComponent<UISprite>().spriteName = "kuang_3";
				break;
			}
			// The amount is shown as x followed by the value; for example, a PrizeValue1 of 50
			// gives x50.
			prize1Label.GetComponent<UILabel>().text = "x"+inInfo.PrizeValue1.ToString();
			switch(inInfo.PrizeType2)
			{
				case RankPrizeType.gold: 
					prize2Icon.GetComponent<UISprite>().spriteName = "ding_5_1";
					prize2K.GetComponent<UISprite>().spriteName = "kuang_5";
				break;
				
				case RankPrizeType.diamond: 
					prize2Icon.GetComponent<UISprite>().spriteName = "ding_5_2";
					prize2K.GetComponent<UISprite>().spriteName = "kuang_1";
				break;
				
				case RankPrizeType.fashionGold: 
					prize2Icon.GetComponent<UISprite>().spriteName = "ding_5_4";
					prize2K.GetComponent<UISprite>().spriteName = "kuang_1";
				break;
				
				case RankPrizeType.honor: 
					prize2Icon.GetComponent<UISprite>().spriteName = "ding_5_3";
					prize2K.GetComponent<UISprite>().spriteName = "kuang_4";
				break;
				
				case RankPrizeType.levelTicket: 
					prize2Icon.GetComponent<UISprite>().spriteName = "ding_5_6";
					prize2K.GetComponent<UISprite>().spriteName = "kuang_3";
				break;
			}
			prize2Label.GetComponent<UILabel>().text = "x"+inInfo.PrizeValue2.ToString();
		}
	} 
} //namespace IxdeZo.UI
