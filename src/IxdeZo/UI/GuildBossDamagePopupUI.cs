/*
 * Guild boss damage popup with two tabs: a ranking of guilds by damage and a damage ranking of
 * members inside the player's own guild. LoadContent caches the child widgets, OnInitialize wires
 * buttons and builds one prize line per rank reward, and OnWindowOpen always resets to the guild
 * tab. RefreshUI draws whichever tab curTagMode selects, from data held by GuildDataManager. It
 * also reruns when the value-change event with key "refreshGuildBossRankPopup" arrives while the
 * window is active.
 */
using FensaVel;
using FensaVel.UI;
using UnityEngine;
using System.Collections;
using IxdeZo.Data;
using System.Collections.Generic;

namespace IxdeZo.UI
{
	public class GuildBossDamagePopupUI : MMUIBaseWindow,IValueChangeEventListener
	{
		//伤害值排行榜
		public GameObject GuildBossDamageRankItem;
		//本会成员伤害排行榜
		public GameObject GuildBossDamagePRankItem;
		//排名奖励
		public GameObject GuildBossRankPrizeLine;

		GameObject prizeGrid;
		GameObject getRankPrizeBtn;

		UIScrollView rankScroll;

		GameObject myRankItem;
		GameObject closeBtn;

		GameObject guildRankPart;
		GameObject memberRankPart;
		GameObject myPRankItem;

		UIScrollView pRankScroll;

		//选项卡按钮
		GameObject tag1;
		UISprite tag1sprite;
		GameObject tag2;
		UISprite tag2sprite;

		UILabel titleLabel;

		//1:伤害值排行榜 2：本公会伤害排行榜
		int curTagMode = 1;

		/// <summary>
		/// 初始化
		/// </summary>
		public override void OnInitialize()
		{
			base.OnInitialize ();
			// Registered here and removed in OnDestroy, so the listener lives exactly as long as
			// the window object.
			this.Register (Singleton<UserDataEventManager>.Instance);

			UIEventListener.Get (closeBtn).onClick = OnCloseBtnClick;
			UIEventListener.Get (tag1).onClick = OnTag1Click;
			UIEventListener.Get (tag2).onClick = OnTag2Click;
			// The lambda ignores the clicked object and only asks GuildDataManager for the rank
			// reward.
			UIEventListener.Get (getRankPrizeBtn).onClick = (GameObject btn) => Singleton<GuildDataManager>.Instance.TryGetGuildBossRankReward ();

			// The rank prizes, one line each; the server mails the prize of the guild's place.
			List<GuildBossRankRewardData> prizes = MonoSingleton<LocalData>.Instance.GuildBossRankRewardDataList;
			for (int i = 0; i < prizes.Count; i++)
			{
				GameObject line = GameObject.Instantiate (GuildBossRankPrizeLine) as GameObject;
				line.transform.parent = prizeGrid.transform;
				line.transform.localScale = Vector3.one;
				// Each line gets its prize data and its zero-based position in the list, so the
				// first prize line receives index 0.
				line.GetComponent<GuildBossRankPrizeLine> ().Init (prizes[i], i);
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			UnRegister(Singleton<UserDataEventManager>.Instance);
		}

		/// <summary>
		/// 窗口打开时
		/// </summary>
		/// <param name="hash">Hash.</param>
		/// <param name="windowInfoData">Window info data.</param>
		public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen (hash, windowInfoData);
			// OnTag1Click already calls RefreshUI, so opening draws the guild tab, then RefreshUI
			// runs once more for the same tab.
			this.OnTag1Click (this.tag1);
			RefreshUI ();
		}
		/// <summary>
		/// 加载内容
		/// </summary>
		public override void LoadContent ()
		{
			// OnInitialize and the tab handlers use the fields set here, so this lookup must have
			// run before them or they would dereference null widgets.
			rankScroll = MMUIHelper.FindDeepChild (this.gameObject, "RankScroll").gameObject.GetComponent<UIScrollView>();


			myRankItem = MMUIHelper.FindDeepChild (this.gameObject, "MyGuildRankItem").gameObject;

			closeBtn = MMUIHelper.FindDeepChild (this.gameObject, "closeBtn").gameObject;

			guildRankPart=MMUIHelper.FindDeepChild(this.gameObject, "GuildRank").gameObject;
			memberRankPart=MMUIHelper.FindDeepChild(this.gameObject, "PlayerRank").gameObject;

			myPRankItem=MMUIHelper.FindDeepChild(this.gameObject, "MyRankItem").gameObject;
			pRankScroll = MMUIHelper.FindDeepChild (this.gameObject, "PRankScroll").gameObject.GetComponent<UIScrollView>();

			tag1 = MMUIHelper.FindDeepChild (this.gameObject, "tag1state").gameObject;
			tag2 = MMUIHelper.FindDeepChild (this.gameObject, "tag2state").gameObject;

			tag1sprite = tag1.GetComponent<UISprite> ();
			tag2sprite = tag2.GetComponent<UISprite> ();

			titleLabel = MMUIHelper.FindDeepChild (this.gameObject, "title").gameObject.GetComponent<UILabel> ();

			prizeGrid = MMUIHelper.FindDeepChild (this.gameObject, "prizeGrid").gameObject;
			getRankPrizeBtn = MMUIHelper.FindDeepChild (this.gameObject, "btn_getRankPrize").gameObject;

		}
		#region IValueChangeEvents
		public void Register (IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent += (UIResponceOnValueChange);
		}
		
		public void UnRegister (IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent -= (UIResponceOnValueChange);
		}
		#endregion
		
		public void UIResponceOnValueChange (object oldValue, object newValue, string key)
		{
			// Events are ignored while the window is hidden; RefreshUI repeats the same check for
			// its other callers.
			if (this.gameObject.activeSelf) {
				if (key == "refreshGuildBossRankPopup") {

					RefreshUI ();
				}
			}
		}

		void OnCloseBtnClick(GameObject btn)
		{
			Singleton<MMUIManager>.Instance.CloseWindow ("GuildBossDamagePopup");
		}

		void OnTag1Click(GameObject btn)
		{
			curTagMode = 1;
			// The two sprite names mark which tab is active, and OnTag2Click swaps them back.
			tag1sprite.spriteName = "4.1_button_2_1";
			tag2sprite.spriteName = "4.1_button_2_2";
			titleLabel.text = "公会伤害排行榜";

			RefreshUI ();
		}
		void OnTag2Click(GameObject btn)
		{
			curTagMode = 2;
			tag1sprite.spriteName = "4.1_button_2_2";
			tag2sprite.spriteName = "4.1_button_2_1";
			// Unlike the first tab, this does not call RefreshUI, so the member list is drawn only
			// when RefreshUI next runs, for example on the "refreshGuildBossRankPopup" event.
			titleLabel.text = "公会内伤害排行榜";

			//先需要请求一个成员信息
			Singleton<GuildDataManager>.Instance.GetGuildMainData();
			

		}

		public void RefreshUI()
		{
			if(!this.gameObject.activeSelf)
				return;

			// Any mode other than 1 is treated as the member tab.
			if (curTagMode == 1) {
				RefreshGuildRank ();
			}
			else
			{
				RefreshPlayerRank();
			}

		}

		private void RefreshGuildRank()
		{
			guildRankPart.SetActive (true);
			memberRankPart.SetActive(false);

			// Hidden first and shown only when a rank entry's GuildName equals the player's guild
			// name; if several entries match, the last one fills the item.
			myRankItem.SetActive (false);
			for (int i = 0; i < Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BossInfo.GuildRankDataList.Count; i ++ )
			{
				if(  Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BossInfo.GuildRankDataList[i].GuildName
				   ==Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BasicGuildData.GuildName)
				{
					myRankItem.SetActive(true);
					myRankItem.GetComponent<GuildBossRankItemUI>().RefreshItem(Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BossInfo.GuildRankDataList[i]
					                                                           );
				}
			}
			
			List<LoopItemData> guildItemDatalist = new List<LoopItemData>();
			List<GuildBossGuildRankShowData> guildDataL = Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.BossInfo.GuildRankDataList;
			for (int i = 0; i < guildDataL.Count; i ++ )
			{
				GuildBossRankScrollData sdata = new GuildBossRankScrollData(guildDataL[i]);
				
				guildItemDatalist.Add(sdata);
			}
			// The scroll view gets every guild entry and OnInitMemberData as the callback that
			// fills a row widget from its item data.
			rankScroll.GetComponent<LoopScrollView>().CommonInitOrReset(guildItemDatalist,OnInitMemberData);
		}

		private void OnInitMemberData(LoopItemObject member, LoopItemData itemData)
		{
			// The cast holds because RefreshGuildRank fills the scroll list only with
			// GuildBossRankScrollData.
			GuildBossRankScrollData tmpData = (GuildBossRankScrollData)itemData;
			GuildBossRankItemUI tmpMemberItem = member.widget.GetComponent<GuildBossRankItemUI>();
			
			tmpMemberItem.RefreshItem(tmpData.guildData);
		}


		private void RefreshPlayerRank()
		{
			guildRankPart.SetActive(false);
			memberRankPart.SetActive(true);

			myPRankItem.SetActive (false);

			//获取现在的公会排名信息，作汇总
			List<GuildMemberInfo> combinList = new List<GuildMemberInfo> ();
			//会员信息的复制
			List<GuildMemberInfo> tmpList = new List<GuildMemberInfo>();
			foreach(GuildMemberInfo tmpInfo in Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.GuildMemberList)
			{
				tmpList.Add(tmpInfo);
			}
		
			// A selection sort on a copy of the member list, highest GuildBossDamage first. The
			// strict > keeps the earlier member ahead on ties. For damages [5, 9, 9, 2], the first
			// 9 is taken, then the second 9, then 5 and 2.
			GuildMemberInfo targetInfo = tmpList [0];
			while (tmpList.Count > 0) {
				 targetInfo = tmpList [0];
				for(int j = 0; j < tmpList.Count; j ++)
				{
					if (tmpList[j].GuildBossDamage >targetInfo.GuildBossDamage)
					{
						
						targetInfo=tmpList[j];
						
					}
				}
				combinList.Add(targetInfo);
				tmpList.Remove(targetInfo);
			}
			for (int i = 0; i <combinList.Count; i ++) {
				// Ranks are one-based and follow sorted order, so tied damage still gets distinct
				// ranks, such as 1 and 2 for the two 9s.
				combinList[i].damageRank = i+1;
			}
			for (int i = 0; i <combinList.Count; i ++) {
				// The player's own row is matched by hero name against the current hero; with
				// duplicate names the last match fills the item.
				if (combinList [i].UserHeroName == User.Me.CurHero.UserHeroName) {
					myPRankItem.SetActive (true);
					myPRankItem.GetComponent<GuildBossDamagePRankItem> ().RefreshUI (combinList [i]);
				}
			}
			
			List<LoopItemData> memberItemDatalist = new List<LoopItemData>();
			for (int i = 0; i<combinList.Count; i ++) {
				
				GuildMemberData mdata = new GuildMemberData(combinList[i]);
				
				memberItemDatalist.Add(mdata);
			}
			// As with the guild tab, OnInitPMemberData fills each row; every item is a
			// GuildMemberData, which makes its cast hold.
			pRankScroll.GetComponent<LoopScrollView>().CommonInitOrReset(memberItemDatalist,OnInitPMemberData);
		}

		private void OnInitPMemberData(LoopItemObject member, LoopItemData itemData)
		{
			GuildMemberData tmpData = (GuildMemberData)itemData;
			GuildBossDamagePRankItem tmpMemberItem = member.widget.GetComponent<GuildBossDamagePRankItem>();
			
			tmpMemberItem.RefreshUI(tmpData.thisMemberInfo);
		}

	}

}
