/*
 * Builds the rank prize page once. PrepareData converts every stored prize row into a
 * RankPrizeInfo and splits the results by rank type into four lists. RefreshUI then instantiates a
 * RankPrizeLine row for each of the first 21 entries of every list, under the matching bar. The
 * isInitialized flag makes every later RefreshUI call return at once, so lists and rows are built
 * only the first time. The page registers with the user data event manager in Awake and
 * unregisters in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using IxdeZo.Data;

namespace IxdeZo.UI
{  
	using FensaVel;
	using FensaVel.UI;
	
	public class RankPrizePageUI : BaseSecondPage ,IValueChangeEventListener
	{
		public GameObject rankLinePrefeb;
		
		GameObject topIMG;
		UIScrollView prizeScroll;
		
		/// <summary>
		/// Holds every converted row in source order; the four lists below hold the same objects
		/// split by RankType.
		/// </summary>
		List<RankPrizeInfo> allPrizeList = new List<RankPrizeInfo>();
		
		List<RankPrizeInfo> scorePrizeList =  new List<RankPrizeInfo>();
		List<RankPrizeInfo> powerPrizeList =  new List<RankPrizeInfo>();
		List<RankPrizeInfo> levelPrizeList =  new List<RankPrizeInfo>();
		List<RankPrizeInfo> arenaPrizeList =  new List<RankPrizeInfo>();
		
		GameObject scorePrizeBar;
		GameObject powerPrizeBar;
		GameObject levelPrizeBar;
		GameObject arenaPrizeBar;
		
		/// <summary>
		/// Set at the end of RefreshUI. PrepareData appends without clearing, so this flag is what
		/// stops a second build from duplicating every entry and row.
		/// </summary>
		bool isInitialized = false;
		
		
		#region Event Listener

		public void Register(IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
		}

		public void UnRegister(IValueChangeEvent valueChangeEvent)
		{
			valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
		}

		public void UIResponceOnValueChange(object oldValue, object newValue, string key)
		{
			if (gameObject.activeSelf == false)
			{
				return;
			}
		}

		#endregion
		
		void OnEnable()
		{ 
		}
		
		void OnDestroy()
		{
			UnRegister(Singleton<UserDataEventManager>.Instance);
		}
		
		void Awake()
		{
			LoadContent();
			// Paired with the UnRegister in OnDestroy, so the event manager does not keep a
			// handler for a destroyed page.
			Register(Singleton<UserDataEventManager>.Instance); 
			
			ActivityTips = 
"1.活动期间，每天战力、竞技场、闯关排行榜达到指定要求的玩家即可获得奖励。\r\n2.奖励通过邮件发放。";
			
		}
		
		private void LoadContent()
		{
			label_timecount = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_timecount");
			topIMG = MMUIHelper.FindDeepChild(gameObject,"Texture").gameObject;
			scorePrizeBar = MMUIHelper.FindDeepChild(gameObject,"scoreBar").gameObject;
			powerPrizeBar = MMUIHelper.FindDeepChild(gameObject,"powerBar").gameObject;
			levelPrizeBar = MMUIHelper.FindDeepChild(gameObject,"levelBar").gameObject;
			arenaPrizeBar = MMUIHelper.FindDeepChild(gameObject,"arenaBar").gameObject;
		}
		
		public override void RefreshUI()
		{	 
			// Rows are built once and kept; later calls return straight away and do not read
			// LocalData again.
			if(isInitialized)
			{
				return;
			}
			
			PrepareData ();
			
			// The count is fixed at 21 rows per category. Each of the four lists must hold at
			// least 21 entries, or the indexer throws ArgumentOutOfRangeException. Entries after
			// the 21st are not shown.
			for(int i = 0 ; i < 21 ; i ++)
			{
				GameObject temp1;
				GameObject temp2;
				GameObject temp3;
				GameObject temp4;
				
				
				temp1 = GameObject.Instantiate(rankLinePrefeb) as GameObject;
				temp2 = GameObject.Instantiate(rankLinePrefeb) as GameObject;
				temp3 = GameObject.Instantiate(rankLinePrefeb) as GameObject;
				temp4 = GameObject.Instantiate(rankLinePrefeb) as GameObject;
				
				temp1.transform.parent = powerPrizeBar.transform;
				// Rows stack downward from y -23, 62 units apart: row 0 sits at -23, row 1 at -85
				// and row 20 at -1263.
				temp1.transform.localPosition = new Vector3(-155,-23 - i*62 ,0);
				temp1.transform.localScale = new Vector3(1,1,1);
				// Init relies on the row's Awake having already found its child widgets. For an
				// active prefab, Unity runs Awake during Instantiate.
				temp1.GetComponent<RankPrizeLine>().Init(powerPrizeList[i],i);
				
				temp2.transform.parent = scorePrizeBar.transform;
				temp2.transform.localPosition = new Vector3(-155,-23 - i*62 ,0);
				temp2.transform.localScale = new Vector3(1,1,1);
				temp2.GetComponent<RankPrizeLine>().Init(scorePrizeList[i],i);
				
				temp3.transform.parent = arenaPrizeBar.transform;
				temp3.transform.localPosition = new Vector3(-155,-23 - i*62 ,0);
				temp3.transform.localScale = new Vector3(1,1,1);
				temp3.GetComponent<RankPrizeLine>().Init(arenaPrizeList[i],i);
				
				temp4.transform.parent = levelPrizeBar.transform;
				temp4.transform.localPosition = new Vector3(-155,-23 - i*62 ,0);
				temp4.transform.localScale = new Vector3(1,1,1);
				temp4.GetComponent<RankPrizeLine>().Init(levelPrizeList[i],i);
			}
			isInitialized = true;
		}
		/// <summary>
		/// The row order within each category list follows the order of RankPrizeDataList. That
		/// order becomes the on-screen ranking and decides which rows are striped.
		/// </summary>
		private void PrepareData()
		{
			foreach(var item in MonoSingleton<LocalData>.Instance.RankPrizeDataList)
			{
				var info = new RankPrizeInfo(item);
				allPrizeList.Add(info);
			}
			foreach( var info in allPrizeList)
			{
				// Every RankType value has a case, so each parsed row goes into exactly one list.
				switch(info.RankType)
				{
					case RankType.score:
					scorePrizeList.Add(info);
					break;
					
					
					case RankType.arena:
					arenaPrizeList.Add(info);
					break;
					
					
					case RankType.power:
					powerPrizeList.Add(info);
					break;
					
					
					case RankType.level:
					levelPrizeList.Add(info);
					break;
				}
			}
		}
	} 
} //namespace IxdeZo.UI
