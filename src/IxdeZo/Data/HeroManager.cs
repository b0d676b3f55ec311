/*
 * Builds two lookup tables from the locally loaded hero data list, one keyed by hero type and one
 * by numeric id, with both entries for a hero pointing at the same HeroInfo object.
 */
using System.Collections.Generic;
using IxdeZo.DataInterface;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    [XLua.LuaCallCSharp]
    [XLua.Hotfix]
    public class HeroManager : Singleton<HeroManager>
    {
        public Dictionary<HeroType, HeroInfo> HeroTypeDic { get; private set; }
        public Dictionary<int, HeroInfo> HeroIdDic { get; private set; }

        public virtual void InitLocalData()
        {
            if (HeroIdDic == null)  
                HeroIdDic = new Dictionary<int, HeroInfo>();
            if (HeroTypeDic == null)
                HeroTypeDic = new Dictionary<HeroType, HeroInfo>();
            // Dictionary.Add throws on a repeated type or id, so running this again without
            // clearing the tables fails on the first hero already present.
            foreach (HeroData heroData in LocalData.Instance.HeroDataList)
            {
                HeroInfo heroInfo = new HeroInfo(heroData);
                HeroTypeDic.Add(heroInfo.HeroType, heroInfo);
                HeroIdDic.Add(heroInfo.ID, heroInfo);
            } 
        }
    }
}
