/*
 * Shows one row of a damage ranking. SetPvpInfo stores the entry, and RefreshUI fills in the rank,
 * the name and the formatted damage. Rows are striped by rank parity, and a reward sprite is shown
 * only for ranks of 3 or less.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;

public class PvpDamageRankItemUI: MonoBehaviour{
 		
	UILabel label_rank;
	
	UILabel label_name;
	
	GameObject spri_reward;
	
	UILabel label_damage;
	
	private PvpDamageAccountInfo ThisPvpInfo;
	
	public class RankLoopData : LoopItemData
	{
		public PvpDamageAccountInfo TheRankReward;
		
		public RankLoopData(PvpDamageAccountInfo info)
		{
			this.TheRankReward = info;
		}
	}
	
	void Awake () {		
		LoadContent();
	}
	
	private void LoadContent()
	{	
		label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_rank");
		
		label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_name");
		
		spri_reward = MMUIHelper.FindDeepChild(gameObject,"spri_reward").gameObject;
		
		label_damage = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_damage");
	}
	
	public void SetPvpInfo(PvpDamageAccountInfo info)
	{
		ThisPvpInfo = info;
		RefreshUI();
	}
	
	public void RefreshUI()
	{
		// Even ranks clear the background sprite and odd ranks set it, so rows alternate: rank 1
		// is striped and rank 2 is plain.
		if(ThisPvpInfo.Rank % 2 == 0 )
		{
			this.GetComponent<UISprite>().spriteName = string.Empty;
		}
		else
		{
			this.GetComponent<UISprite>().spriteName = "4.6_ban_1_2";
		}
		label_rank.text = ThisPvpInfo.Rank.ToString();
		label_name.text = ThisPvpInfo.Name;
		label_damage.text = TaskDataHelper.TaskValueStringHelper(ThisPvpInfo.PvpDamageAccount);
		// Any rank of 3 or less shows the reward sprite, whose name is built from the rank; for
		// example, rank 2 gives 5.5_2_2.
		if(ThisPvpInfo.Rank <= 3)
		{
			spri_reward.SetActive(true);
			spri_reward.GetComponent<UISprite>().spriteName = "5.5_2_" + ThisPvpInfo.Rank.ToString();
		}
		else
		{
			spri_reward.SetActive(false);
		}
	}
}
