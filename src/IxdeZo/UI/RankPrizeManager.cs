/*
 * Declares the rank categories and the prize kinds. It also converts serialized prize rows, whose
 * enum fields arrive as strings, into typed RankPrizeInfo records that the prize page groups and
 * the row widget displays.
 */
using UnityEngine;

namespace IxdeZo.UI 
{ 
	public enum RankType
	{
		score,
		power,
		level,
		arena,
	};
	
	public enum RankPrizeType
	{
		gold,
		diamond,
		fashionGold,
		honor,
		levelTicket
	};
	
	
	/// <summary>
	/// A raw row as loaded from data. RankType and the two prize type fields hold enum names as
	/// text.
	/// </summary>
	[System.Serializable]
	public class RankPrizeData
	{
		public int ID;
		public string Grade ;
		public string RankType ;
		public string PrizeType1 ;
		public int PrizeValue1 ;
		public string PrizeType2 ;
		public int PrizeValue2 ;
	}
	
	public class RankPrizeInfo
	{
		public int ID;
		public string Grade ;
		public RankType RankType ;
		public RankPrizeType PrizeType1 ;
		public int PrizeValue1 ;
		public RankPrizeType PrizeType2 ;
		public int PrizeValue2 ;
		
		public RankPrizeInfo()
		{
		}
		
		public RankPrizeInfo(int id ,string grade , RankType rt ,RankPrizeType rpt1 ,int pv1 ,RankPrizeType rpt2 , int pv2)
		{
			this.ID = id;
			this.Grade = grade;
			this.RankType = rt ;
			this.PrizeType1 = rpt1 ;
			this.PrizeType2 = rpt2 ;
			this.PrizeValue1 = pv1 ;
			this.PrizeValue2 = pv2 ;
		}
		
		/// <summary>
		/// Enum.Parse here is case-sensitive and throws ArgumentException for a name that is not in
		/// the enum. For example, "Gold" fails where "gold" parses, so one bad row stops the
		/// conversion.
		/// </summary>
		public RankPrizeInfo(RankPrizeData rpd)
		{
			this.ID = rpd.ID;
			this.Grade = rpd.Grade;
			this.RankType = (RankType)System.Enum.Parse(typeof(RankType),rpd.RankType);
			this.PrizeType1 = (RankPrizeType)System.Enum.Parse(typeof(RankPrizeType),rpd.PrizeType1);
			this.PrizeType2 = (RankPrizeType)System.Enum.Parse(typeof(RankPrizeType),rpd.PrizeType2);
			this.PrizeValue1= rpd.PrizeValue1;
			this.PrizeValue2= rpd.PrizeValue2;
		}
	}
}
