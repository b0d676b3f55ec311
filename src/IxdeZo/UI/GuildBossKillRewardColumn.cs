/*
 * One boss-kill reward row. InitializeMailColumn takes a boss record, sets its icon from LevelID,
 * and builds up to three rewards from the prize fields. It lays out one icon per reward, with the
 * prefab chosen by reward type, and shows either the claim button or the received mark. The choice
 * comes from GuildDataManager's BossKillPrizeRecordList at LevelID - 1. Claiming shows and grants
 * the stored rewards, sets that same slot true, saves, and raises "refreshGuildLoot". Awake caches
 * the widgets and must run before InitializeMailColumn, which uses them.
 */
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using System.Collections.Generic;
using IxdeZo.Data;

namespace IxdeZo.UI
{
	public class GuildBossKillRewardColumn : MonoBehaviour,IValueChangeEventListener
	{
		public GameObject MailItemC;
		public GameObject MailItemE;
		public GameObject MailItemG;
		public GameObject MailItemI;
		public GameObject MailItemP;
		public GameObject MailItemJ;

		GameObject TitleLabel;
		GameObject AlreadyRec;
		GameObject RecieveButton;
		
		GameObject ItemBar;

		UISprite bossIcon;

		GuildBossData thisBossData;
		MailData thisMailData=new MailData();
		
		/// <summary>
		/// Holds the spawned reward icons so the next InitializeMailColumn call can destroy them
		/// before laying out new ones.
		/// </summary>
		List<GameObject> MailItemObjectList=new List<GameObject>();

		List<CommonRewardData> guildBossRewardDataList=new List<CommonRewardData>();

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
	
		}

		void Awake()
		{

			TitleLabel=MMUIHelper.FindDeepChild (this.gameObject,"TitleLabel").gameObject;
			AlreadyRec=MMUIHelper.FindDeepChild (this.gameObject,"AlreadyRec").gameObject;

			bossIcon = MMUIHelper.FindDeepChild(this.gameObject, "icon").gameObject.GetComponent<UISprite>();

			RecieveButton=MMUIHelper.FindDeepChild (this.gameObject,"RecieveButton").gameObject;

			ItemBar=MMUIHelper.FindDeepChild(this.gameObject, "ItemBar").gameObject;

			// The handler registered here does nothing, so value-change events have no effect on
			// this row.
			Register (Singleton<UserDataEventManager>.Instance);
			UIEventListener.Get (RecieveButton).onClick = OnRecieveButtonClick;
		}
		 
		void OnRecieveButtonClick( GameObject button )
		{	
	
			// Steps run in this order: show the reward popup, grant the rewards, then pass them to
			// RewardFigureOut with the label text. All of them use the list built by the last
			// InitializeMailColumn call.
			RewardHelper.ShowCommonRewardPopup (guildBossRewardDataList, 0, 0);
			RewardHelper.GetReward (guildBossRewardDataList);
			RewardHelper.RewardFigureOut ("领取奖励", guildBossRewardDataList);
			 
			// LevelID is one-based, so boss level 3 writes slot 2; the button and mark on this row
			// are only switched by InitializeMailColumn, not here.
			Singleton<GuildDataManager>.Instance.BossKillPrizeRecordList [thisBossData.LevelID - 1] = true;

			Singleton<GuildDataManager>.Instance.SaveGuildBossRewardData();
			Singleton<UserDataEventManager>.Instance.OnValueChange (1, 1, "refreshGuildLoot");

		}

		public void InitializeMailColumn(GuildBossData thisData)
		{

			thisBossData = thisData;
		
			// LevelID 1–12 map to icons in groups of three, such as 4, 5 and 6 to BOSSH_3_1..3;
			// any other value leaves the current sprite unchanged.
			switch(thisData.LevelID){
			default:
				break;
			case 1:
				bossIcon.spriteName="BOSSH_1_1";
				break;
			case 2:
				bossIcon.spriteName="BOSSH_1_2";
				break;
			case 3:
				bossIcon.spriteName="BOSSH_1_3";
				break;
			case 4:
				bossIcon.spriteName="BOSSH_3_1";
				break;
			case 5:
				bossIcon.spriteName="BOSSH_3_2";
				break;
			case 6:
				bossIcon.spriteName="BOSSH_3_3";
				break;
			case 7:
				bossIcon.spriteName="BOSSH_4_1";
				break;
			case 8:
				bossIcon.spriteName="BOSSH_4_2";
				break;
			case 9:
				bossIcon.spriteName="BOSSH_4_3";
				break;
			case 10:
				bossIcon.spriteName="BOSSH_2_1";
				break;
			case 11:
				bossIcon.spriteName="BOSSH_2_2";
				break;
			case 12:
				bossIcon.spriteName="BOSSH_2_3";
				break;
				
			}
			for (int i = 0; i < MailItemObjectList.Count; i ++) {
				GameObject.Destroy(MailItemObjectList[i]);
			}

			List<CommonRewardData> reward=new List<CommonRewardData>();

			// A prize slot counts only when its value is non-zero. Its type string is parsed by
			// Enum.Parse, which throws if the string is not a CommonRewardType name.
			if(thisData.PrizeValue1!=0)
			{
				CommonRewardData r1 = new CommonRewardData((CommonRewardType)System.Enum.Parse(typeof(CommonRewardType),thisData.PrizeType1),thisData.PrizeID1,thisData.PrizeValue1);
				reward.Add(r1);
			}

			if(thisData.PrizeValue2!=0)
			{
				CommonRewardData r2 = new CommonRewardData((CommonRewardType)System.Enum.Parse(typeof(CommonRewardType),thisData.PrizeType2),thisData.PrizeID2,thisData.PrizeValue2);
				reward.Add(r2);
			}

			if (thisData.PrizeValue3!=0) {
				CommonRewardData r3 = new CommonRewardData ((CommonRewardType)System.Enum.Parse (typeof(CommonRewardType), thisData.PrizeType3), thisData.PrizeID3, thisData.PrizeValue3);
				reward.Add (r3);
			}

			// Stored for the claim click, which grants exactly this list.
			guildBossRewardDataList = reward;

			for (int i = 0; i < reward.Count; i++) {
				
				CommonRewardType commonRewardType = reward[i].RewardType;
				// Currency-like types use MailItemC, Genius types MailItemG, equipment and fashion
				// MailItemE, items MailItemI, pets MailItemP and jewels MailItemJ. A reward of any
				// other type gets no icon but is still granted on claim.
				if (commonRewardType == CommonRewardType.Gold || commonRewardType == CommonRewardType.Diamond || commonRewardType == CommonRewardType.Melten || 
				    commonRewardType == CommonRewardType.Honour || commonRewardType == CommonRewardType.GuildGold ) {
					GameObject obj = GameObject.Instantiate (MailItemC);
					
					obj.transform.parent = ItemBar.transform;
					// x = -90 + 96 * i, so rewards 0, 1 and 2 sit at -90, 6 and 102.
					obj.transform.localPosition = new Vector3 (-90 + 96 * i, -9f, 0);
					obj.transform.localScale = new Vector3 (1, 1, 1);

					MailItemUI ui = obj.GetComponent<MailItemUI> ();
					ui.InitialMailItem (reward [i]);

					MailItemObjectList.Add (obj);
				}
				else if( commonRewardType == CommonRewardType.Genius || commonRewardType == CommonRewardType.GeniusFrag)
				{

					GameObject obj = GameObject.Instantiate (MailItemG);
					
					obj.transform.parent = ItemBar.transform;
					obj.transform.localPosition = new Vector3 (-90 + 96 * i, -9f, 0);
					obj.transform.localScale = new Vector3 (1, 1, 1);
					
					MailItemUI ui = obj.GetComponent<MailItemUI> ();
					ui.InitialMailItem (reward [i]);
					
					MailItemObjectList.Add (obj);
				}
				else if( commonRewardType == CommonRewardType.Equip  || commonRewardType == CommonRewardType.Fashion || commonRewardType == CommonRewardType.FashionReward)
				{

					GameObject obj = GameObject.Instantiate (MailItemE);
					
					obj.transform.parent = ItemBar.transform;
					obj.transform.localPosition = new Vector3 (-90 + 96 * i, -9f, 0);
					obj.transform.localScale = new Vector3 (1, 1, 1);
					
					MailItemUI ui = obj.GetComponent<MailItemUI> ();
					ui.InitialMailItem (reward [i]);
					
					MailItemObjectList.Add (obj);
				}
				else if( commonRewardType == CommonRewardType.Item)
				{

					GameObject obj = GameObject.Instantiate (MailItemI);
					
					obj.transform.parent = ItemBar.transform;
					obj.transform.localPosition = new Vector3 (-90 + 96 * i, -9f, 0);
					obj.transform.localScale = new Vector3 (1, 1, 1);
					
					MailItemUI ui = obj.GetComponent<MailItemUI> ();
					ui.InitialMailItem (reward [i]);
					
					MailItemObjectList.Add (obj);
				}
				else if( commonRewardType == CommonRewardType.Pet  || commonRewardType == CommonRewardType.PetFrag)
				{

					GameObject obj = GameObject.Instantiate (MailItemP);
					
					obj.transform.parent = ItemBar.transform;
					obj.transform.localPosition = new Vector3 (-90 + 96 * i, -9f, 0);
					obj.transform.localScale = new Vector3 (1, 1, 1);
					
					MailItemUI ui = obj.GetComponent<MailItemUI> ();
					ui.InitialMailItem (reward [i]);
					
					MailItemObjectList.Add (obj);
				}
				else if( commonRewardType == CommonRewardType.Jewel)
				{
					
					GameObject obj = GameObject.Instantiate (MailItemJ);
					
					obj.transform.parent = ItemBar.transform;
					obj.transform.localPosition = new Vector3 (-90 + 96 * i, -9f, 0);
					obj.transform.localScale = new Vector3 (1, 1, 1);
					
					MailItemUI ui = obj.GetComponent<MailItemUI> ();
					ui.InitialMailItem (reward [i]);
					
					MailItemObjectList.Add (obj);
				}
			}

			// Both are hidden first so exactly one of them ends up visible.
			RecieveButton.SetActive (false);
			AlreadyRec.SetActive (false);

			if(Singleton<GuildDataManager>.Instance.BossKillPrizeRecordList [thisData.LevelID-1]) {
				AlreadyRec.SetActive (true);
			} else {
				RecieveButton.SetActive (true);
			}

			// Requires MonsterList to hold a monster whose ID equals BOSSID; the title becomes
			// "消灭" followed by that monster's name.
			MonsterInfo tmpM = Singleton<MonsterManager>.Instance.MonsterList.Find(m=>m.ID==thisData.BOSSID).GetCopy();
			TitleLabel.GetComponent<UILabel>().text="消灭"+tmpM.Name;
		}
		
		
		
	}
}
