/*
 * Wraps a GuildBossSimpleData as a LoopItemData so a loop scroll view can carry it.
 */
using UnityEngine;
using IxdeZo.Data;

namespace IxdeZo.UI
{
	public class GuildBossScrollData : FensaVel.UI.LoopItemData {

		public GuildBossSimpleData bossData;

		public GuildBossScrollData(GuildBossSimpleData sourceData)
		{
			bossData = sourceData;
		}
	}
}
