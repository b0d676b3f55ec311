/*
 * Drives the guild boss window, which shows guild contribution, remaining challenges,
 * encouragement cost and bonus, and a scrolling list of bosses. Its buttons lead to
 * GuildDataManager requests or to other windows. OnInitialize reads the button fields that
 * LoadContent fills, so LoadContent has to run before it; OnInitialize then subscribes to
 * UserDataEventManager and wires the buttons. Opening the window, or the key RefreshGuildBossData,
 * redraws the labels from GuildDataManager's current guild status and rebuilds the boss list.
 * Encouragement is capped at 10 uses, and each use's diamond cost is read from LocalData by the
 * current count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;

namespace IxdeZo.UI
{
	public class GuildBossWindowUI : FensaVel.UI.MMUIBaseWindow, FensaVel.IValueChangeEventListener
	{
		public GameObject BossInfoBarPrefeb;	//Boss栏预制,用于实例化
		UILabel curGuildGold;	//帮贡值
		GameObject guildRankBtn;	//排名按钮
		GameObject lootBtn;	//战利品按钮
        GameObject encourageBtn; //鼓舞按钮
        GameObject backBtn;	//返回按钮
        GameObject helpBtn;	//帮助按钮
		UILabel remainChanceLabel;	//今日剩余挑战次数
		UIScrollView GuildBossScroll;
        UILabel encourageCostLabel; //鼓舞所需钻石数
        UISprite guildIcon;
        UILabel encourageCountLabel; //鼓舞次数计数器
        UILabel encourageInsLabel; //鼓舞加成文字

		public override void OnInitialize ()
		{
			base.OnInitialize ();
			Register (UserDataEventManager.Instance);
			UIEventListener.Get (guildRankBtn).onClick = OnGuildRankBtnClick;
			UIEventListener.Get (lootBtn).onClick = OnLootBtnClick;
            UIEventListener.Get(encourageBtn).onClick = OnEncourageBtnClick;
			UIEventListener.Get (backBtn).onClick = OnBackBtnClick;
			UIEventListener.Get (helpBtn).onClick = OnHelpBtnClick;
		}


		public override void OnWindowOpen (System.Collections.Hashtable hash, FensaVel.UI.MMUIWindowInfo windowInfoData)
		{
			base.OnWindowOpen (hash, windowInfoData);
			//更新帮贡
			RefreshUI();
			RefreshBossScroll();
		}

		public override void LoadContent ()
		{
			curGuildGold = FensaVel.UI.MMUIHelper.FindDeepChild (gameObject, "goldLabel").gameObject.GetComponent<UILabel> ();
			guildRankBtn = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"btn_rank").gameObject;
            lootBtn = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"btn_loot").gameObject;
            encourageBtn = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_encourage").gameObject;
            backBtn = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"btn_back").gameObject;
			helpBtn = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject,"btn_help").gameObject;
            remainChanceLabel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "requestTime").gameObject.GetComponent<UILabel>();
            GuildBossScroll = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "BossScroll").gameObject.GetComponent<UIScrollView>();
            encourageCostLabel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "diamondLabel").gameObject.GetComponent<UILabel>();
            guildIcon = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "guildIcon").gameObject.GetComponent<UISprite>();
            encourageCountLabel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "encourageCountLabel").gameObject.GetComponent<UILabel>();
            encourageInsLabel = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "encourageInsLabel").gameObject.GetComponent<UILabel>();
		}

		/// <summary>
		/// Each call adds one more subscription, so registering twice makes every change call the
		/// handler twice; UnRegister removes one.
		/// </summary>
		public void Register(FensaVel.IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
		}

		public void UnRegister(FensaVel.IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
		}

		//值变化通知
		public void UIResponceOnValueChange (object oldValue, object newValue, string key)
		{
			// activeSelf is only this object's own flag. While it is off, every key is ignored,
			// and the labels catch up on the next OnWindowOpen.
			if (gameObject.activeSelf) {
				if (key == "GuildGold") {
					// GuildGold updates only the contribution label, taking the new value directly
					// instead of rereading GuildDataManager.
					curGuildGold.text = newValue.ToString ();
				}
				if (key == "RefreshGuildBossData") {
					RefreshUI();
					RefreshBossScroll();
				}
				// Encouragement changes redraw the labels but leave the boss list as it is.
				if (key == "RefreshEncourageData") {
					RefreshUI();
				}
			}
		}
			
		void OnGuildRankBtnClick(GameObject btn)
		{
			GuildDataManager.Instance.AskForGuildBossRankData ();
		}


		void OnLootBtnClick(GameObject btn)
		{
			FensaVel.UI.MMUIManager.Instance.OpenWindow ("GuildBossLootPopup");
		}

        //鼓舞
        void OnEncourageBtnClick(GameObject btn)
        {
            // Count 10 is the cap. Checking it before the cost lookup stops 10 from being used as
            // an index; below the cap, count 3 reads entry 3's CurCost.
            if (GuildDataManager.Instance.MyCurrentGuildStatus.BossInfo.EncourageCount == 10) {
                MessageHelper.ShowShortMessage(new string[] { "已达今天激励上限！" });
                return;
            }
            int needCost = LocalData.Instance.GuildBossEncourageCostDataList[GuildDataManager.Instance.MyCurrentGuildStatus.BossInfo.EncourageCount].CurCost;
            // Diamond is cast to int before comparing. This check and the cap above only gate the
            // request that EncourageGuildBossFight sends.
            if ((int)(User.Me.CurHero.Diamond) < needCost) {
                MessageHelper.ShowShortMessage(new string[] { "钻石不足！" });
                return;
            }
            GuildDataManager.Instance.EncourageGuildBossFight();
        }

		void OnBackBtnClick(GameObject btn)
		{
			FensaVel.UI.MMUIManager.Instance.CloseWindow ("GuildBossWindow");
			FensaVel.UI.MMUIManager.Instance.OpenWindow ("GuildMainWindow");
		}

		void OnHelpBtnClick(GameObject btn)
		{
			MessageHelper.ShowNormalText ("1.开启时间:每周一5:00-周日21:00.\n2.每周一5:00重置所有首领进度.\n3.每人每天有3次挑战机会,所有公会首领共用,次数在5:00刷新.\n4.每次挑战都可以获得首领奖励.\n5.如果当周所有首领都被击败,则重置所有首领进度.\n6.可以耗费钻石进行鼓舞来提高自己在公会首领战中10%攻击力,每日5:00重置.\n7.单个首领被击败后,全公会成员可在战利品弹框中领取消灭奖励.\n8.排名奖励会在每周日21:00通过邮箱发放给公会成员.\n", "公会首领");
		}
			
		void RefreshUI()
		{
			guildIcon.spriteName = "5.8_tb_" + GuildDataManager.Instance.MyCurrentGuildStatus.BasicGuildData.GuildIconID.ToString();
            // The denominator 3 is fixed text; only the remaining count comes from BossInfo.
            remainChanceLabel.text = "今日剩余挑战次数: " + GuildDataManager.Instance.MyCurrentGuildStatus.BossInfo.ChallengeChanceRemain.ToString() + "/3";
            curGuildGold.text = GuildDataManager.Instance.MyGuildGoldNumber.ToString();
            // The label falls back to the full-cap text and is replaced by the next use's cost
            // unless the count is 10, the same guard OnEncourageBtnClick uses.
            encourageCostLabel.text = "已满";
            if (GuildDataManager.Instance.MyCurrentGuildStatus.BossInfo.EncourageCount != 10) {
                encourageCostLabel.text = LocalData.Instance.GuildBossEncourageCostDataList[GuildDataManager.Instance.MyCurrentGuildStatus.BossInfo.EncourageCount].CurCost.ToString();
            }
            encourageCountLabel.text = "鼓舞(" + GuildDataManager.Instance.MyCurrentGuildStatus.BossInfo.EncourageCount.ToString() + ")";
            // Each use counts as 10 percent, so EncourageCount 4 shows 40%.
            encourageInsLabel.text = "当前攻击加成: " + (10 * GuildDataManager.Instance.MyCurrentGuildStatus.BossInfo.EncourageCount).ToString() + "%";
		}

    	void RefreshBossScroll()
        {
			// Wraps each boss in a GuildBossScrollData in list order, so an empty boss list gives
			// an empty scroll. OnInitMemberData is passed to the LoopScrollView along with the
			// list as the row callback.
			List<FensaVel.UI.LoopItemData> temList = new List<FensaVel.UI.LoopItemData>();
			List<GuildBossSimpleData> temArr = GuildDataManager.Instance.MyCurrentGuildStatus.BossInfo.GuildBossDataList;
      		for (int i = 0; i < temArr.Count; i++)   {
				GuildBossScrollData data = new GuildBossScrollData (temArr[i]);
				temList.Add (data);
			}
			GuildBossScroll.gameObject.GetComponent<FensaVel.UI.LoopScrollView> ().CommonInitOrReset (temList, OnInitMemberData);
       }

		private void OnInitMemberData (FensaVel.UI.LoopItemObject member, FensaVel.UI.LoopItemData itemData)
		{
			// The cast uses as, so items must be GuildBossScrollData; any other LoopItemData gives
			// null and bossData cannot be read. Each row widget must carry a GuildBossBarUI.
			GuildBossScrollData data = itemData as GuildBossScrollData;
            GuildBossBarUI bar = member.widget.GetComponent<GuildBossBarUI>();
            bar.InitBar(data.bossData);
		}


	}
}
