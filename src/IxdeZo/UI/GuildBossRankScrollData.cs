using IxdeZo.Data;

namespace IxdeZo.UI
{
	/// <summary>
	/// Wraps one guild of the guild boss damage ranking so the loop scroll view, which works on
	/// LoopItemData, can carry it to the row.
	/// </summary>
	public class GuildBossRankScrollData : FensaVel.UI.LoopItemData {

		public GuildBossGuildRankShowData guildData;

		public GuildBossRankScrollData(GuildBossGuildRankShowData sourceData)
		{
			guildData = sourceData;
		}
	}
}
