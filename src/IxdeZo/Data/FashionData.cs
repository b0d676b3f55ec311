/*
 * The fashion config row, its reward and save forms, and FashionInfo, the runtime piece built from
 * a row. The constructor parses the row's class and slot names into enums and its BonusData into
 * per-attribute bonuses. The properties read the current hero to tell whether the piece fits that
 * hero's class and beats what is worn in its slot. OnEquiped and OnGetOff set the equipped flag
 * and move the piece out of or back into the hero's fashion bag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    [Serializable]
    public class FashionData
    {
        public Int32 FashionId;

        public string MatchedType;

        public Int32 PosId;

        public Int32 RewardId;

        public String FaPosition;

        public string Des;

        public string FaName;

        public Int32 Price;

        public int Weight;

        public string BonusData;
    }

    public class FashionRewardClass
    {
        public Int32 RewardId;

        /// <summary>
        /// Defaults to Fashion, so a fashion reward needs only its id.
        /// </summary>
        public CommonRewardType RewardType = CommonRewardType.Fashion;

        public FashionRewardClass(Int32 rewardId)
        {
            RewardId = rewardId;
        }
    }

    [Serializable]
    public class FashionSaveData
    {
        public Int32 FashionId;
    }

    /// <summary>
    /// Fashion only match hero
    /// </summary>
    [XLua.LuaCallCSharp]
    [XLua.Hotfix]
    public class FashionInfo
    {
        public Int32 FasionId { get; private set; }

        public MatchedHeroType MatchedType { get; private set; }

        public Int32 PosId { get; private set; }

        public Int32 RewardId { get; private set; }

        public FashionPos FaPosition { get; private set; }

        public string Des { get; private set; }

        public string FaName { get; private set; }

        public Int32 Price { get; private set; }

        public Boolean IsEquiped { get; private set; }

        public Boolean IsNew
        {
            get
            {
                var curFashion = User.Me.CurHero.BodyFashionList[FaPosition];
                // A piece counts as new when nothing is worn in its slot or when its PosId is
                // higher than that of the worn piece.
                return curFashion == null || this.PosId > curFashion.PosId;
            }
        }

        /// <summary>
        /// Whether this fashion can be used by current hero.
        /// </summary>
        public bool MatchCurHero
        {
            // MatchedHeroType shares the four class names with HeroType, so the classes are
            // compared by name. All matches every class.
            get { return MatchedType == MatchedHeroType.All || MatchedType.ToString() == User.Me.CurHero.HeroType.ToString(); }
        }

        public DamageType BonusDamageType
        {
            get
            {
                // This goes by the current hero's class, not by the piece's MatchedType. Warrior
                // and Archer get physical damage, Knight and Mage magic damage.
                if (User.Me.CurHero.HeroType == HeroType.Warrior || User.Me.CurHero.HeroType == HeroType.Archer)
                {
                    return DamageType.PhysicalDamage;
                }
                else
                {
                    return DamageType.MagicDamage;
                }
            }
        }

        public int Weight { get; private set; }

        public Dictionary<SLAttri, float> BonusDic = new Dictionary<SLAttri, float>();

        public FashionInfo(FashionData faData)
        {
            FasionId = faData.FashionId;
            // Enum.Parse throws on a name that is not an enum member. The names must match the
            // enum names exactly, case included.
            MatchedType = (MatchedHeroType)Enum.Parse(typeof(MatchedHeroType), faData.MatchedType);
            PosId = faData.PosId;
            RewardId = faData.RewardId;
            FaPosition = (FashionPos)Enum.Parse(typeof(FashionPos), faData.FaPosition);
            Des = faData.Des;
            FaName = faData.FaName;
            Price = faData.Price;
            Weight = faData.Weight;

            // BonusData is in "Attr+value,Attr+value" form. Single.Parse uses the invariant culture,
            // and an empty string or a repeated attribute throws.
            var attris = faData.BonusData.Split(',');
            for (int i = 0; i < attris.Length; i++)
            {
                var attri = attris[i].Split('+');
                // An entry without '+' has no attri[1] and throws.
                var key = (SLAttri)Enum.Parse(typeof(SLAttri), attri[0]);
                var value = Single.Parse(attri[1], System.Globalization.CultureInfo.InvariantCulture);

                BonusDic.Add(key, value);
            }
        }

        public FashionInfo GetCopy()
        {
            // The copy is shallow, so it shares BonusDic with the original.
            return (FashionInfo)this.MemberwiseClone();
        }

        public FashionSaveData GetSaveData()
        {
            // Only the id is saved; the equipped state is not part of the save data.
            var data = new FashionSaveData() { FashionId = FasionId, };
            return data;
        }

        public void OnEquiped()
        {
            this.IsEquiped = true;
            HeroInfo heroInfo = User.Me.CurHero;
            // FashionInfo does not override Equals, so the bag matches this exact object. A
            // GetCopy copy is not found as the original.
            if (heroInfo.BagFashionList.Contains(this))
            {
                heroInfo.BagFashionList.Remove(this);
            }
        }

        public void OnGetOff()
        {
            this.IsEquiped = false;
            HeroInfo heroInfo = User.Me.CurHero;
            // The Contains check keeps a repeated OnGetOff from adding the piece to the bag twice.
            if (!heroInfo.BagFashionList.Contains(this))
            {
                heroInfo.BagFashionList.Add(this);
            }
        }
    }
}
