/*
 * Three plain data holders for guild boss screens: two wrap a damage-reward record or a boss
 * record as loop-scroll item data, and WaitingReward pairs a received flag with a reward list.
 */
using UnityEngine;
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
	public class GuildBossDamageRewardScrollData : LoopItemData
	{
		public GuildBossTotalDamageRewardData rdata;
		
		public GuildBossDamageRewardScrollData(GuildBossTotalDamageRewardData data)
		{
			rdata = data;
		}
	}
	public class GuildBossKillRewardScrollData : LoopItemData
	{
		
		public GuildBossData bdata;
		
		public GuildBossKillRewardScrollData(GuildBossData data)
		{
			bdata = data;
		}
	}
	public class WaitingReward
	{
		public bool isReceived=false;
		public List<CommonRewardData> rList=new List<CommonRewardData>();
		
	}
}
