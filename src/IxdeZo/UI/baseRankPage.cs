using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One page of the total rank popup. rankKey, set on the view, picks the list it shows:
    /// "Power", "Stage" and "Bonus" from EDTotalRankManager, "PVP" from PvpManager (player rows),
    /// "Guild" from EDTotalRankManager's guild ranking (guild rows).
    /// </summary>
    public class baseRankPage : MonoBehaviour
    {
        [SerializeField]
        private string rankKey;

        LoopScrollView contentPanel;

        void Awake()
        {
            LoadContent();
        }

        void LoadContent()
        {
            contentPanel = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "contentPanel");
        }

        /// <summary>
        /// Empties the list while a new ranking is being fetched.
        /// </summary>
        public void ClosePanel()
        {
            contentPanel.CommonInitOrReset(new List<LoopItemData>(), OnInitRankData);
        }

        public void RefreshUI()
        {
            List<LoopItemData> rankDatas = new List<LoopItemData>();
            if (rankKey == "Guild")
            {
                foreach (GuildTotalPowerInfo guild in Singleton<EDTotalRankManager>.Instance.GuildTotalPowerRank)
                {
                    rankDatas.Add(new GuildRankItemUI.GuildInfoData(guild));
                }
            }
            else
            {
                foreach (PvpSimpleInfo hero in GetPlayerRank())
                {
                    rankDatas.Add(new PlayerInfoItem.PlayerInfoData(hero));
                }
            }
            contentPanel.CommonInitOrReset(rankDatas, OnInitRankData);
        }

        List<PvpSimpleInfo> GetPlayerRank()
        {
            switch (rankKey)
            {
                case "Stage":
                    return Singleton<EDTotalRankManager>.Instance.StageRank;
                case "Bonus":
                    return Singleton<EDTotalRankManager>.Instance.BonusRank;
                case "PVP":
                    return Singleton<PvpManager>.Instance.RankList;
                default:
                    return Singleton<EDTotalRankManager>.Instance.PowerRank;
            }
        }

        void OnInitRankData(LoopItemObject rankObj, LoopItemData itemData)
        {
            if (itemData is GuildRankItemUI.GuildInfoData)
            {
                rankObj.widget.GetComponent<GuildRankItemUI>().SetThisGuild(((GuildRankItemUI.GuildInfoData)itemData).ThisGuildInfo);
            }
            else
            {
                // The key tells the row which statistic to show beside the player.
                rankObj.widget.GetComponent<PlayerInfoItem>().SetHeroInfo(((PlayerInfoItem.PlayerInfoData)itemData).ThisHeroInfo, rankKey);
            }
        }
    }
}
