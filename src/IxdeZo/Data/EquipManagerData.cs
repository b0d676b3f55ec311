/*
 * Data rows for making (synthesizing) equipment, plus two types that turn a make recipe into what
 * the player pays and gets. MakeEquipDataInfo works out the level of the item to be made from the
 * current hero's progress. MakeEquipInfo scales the melt value cost of an item by the item's
 * quality and, while the make-equipment activity runs, by its discount.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using FensaVel;
using FensaVel.UI;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    #region 合成的数据结构
    [Serializable]
    public class ColorAttriData
    {
        public int QualityLevel;
        public float Strength;
        public float Agility;
        public float Intelligence;
        public float Spirit;
        public float Stamina;
        public float Luck;
    }
    [Serializable]
    public class EquipDisplayLevel
    {
        public int QualityLevel;
        public int DisplayLevel;
        public int JewelNum;
    }

    [Serializable]
    public class ColorRelateData
    {
        public string ColorType;
        public float RatioValue;
        public float NewEquipChance;
        public int MeltValue;
    }

    [Serializable]
    public class MakeEquipData
    {
        public int ID;
        public  int MeltValue;
        public string Color;
        public int ExtraLevel;
        public float Chance;
        public int DiamondPrice;
    }


    /// <summary>
    /// 合成装备的数据，配置的数据已经经过了计算
    /// </summary>
    public class MakeEquipDataInfo
    {
        public int ID;
        public int MeltValueCost;
        public EquipColor MakeColor;
        public int ExtraLv;
        public float Chance;
        public int DiamondPrice;

        public MakeEquipDataInfo(int id,int meltCost,EquipColor color,int extraLv,float chance,int diamondPrice)
        {
            ID = id;
            MeltValueCost = meltCost;
            MakeColor = color;
            ExtraLv = extraLv;
            Chance = chance;
            DiamondPrice = diamondPrice;
        }

        
        public int FinalLevel
        {
            get
            {

                // The result is whichever is higher, the equipment drop level of the stage
                // matching the hero's CurMaxStage or the hero's level rounded down to a multiple
                // of five, plus ExtraLv. For example, level 23 becomes 20, a drop level of 18
                // loses to it, and ExtraLv 2 gives 22. If no stage has that ID, Find returns null
                // and reading EDropLevel throws.
                return Math.Max(StageManager.Instance.StageInfoList.Find(t => t.ID == (int)User.Me.CurHero.CurMaxStage).EDropLevel,
                    ((int)User.Me.CurHero.CurLevel / 5) * 5) + ExtraLv;
                

            } 
              
        }
    }

   

    public class MakeEquipInfo
    {
        public EquipInfo EquipToMake;
        private int meltValueCost;

        public int DiamondPrice;

        public MakeEquipInfo(EquipInfo equip, int cost, int diamondPrice = 500)
        {
            EquipToMake = equip;
            meltValueCost = cost;
            DiamondPrice = diamondPrice;
        }

        public int MeltValueCost
        {
            get
            {
                // The factor starts at 0.2 and rises 0.1 for every five quality levels, up to 1.
                // For example, QualityLevel 20 gives 0.6, so a cost of 1000 becomes 600, and a 0.8
                // activity discount makes that 480. The cap is reached at QualityLevel 40.
                int MeltCost = meltValueCost;
                float f = 0.2f;
                f += (EquipToMake.QualityLevel / 5) * 0.1f;
                f = f > 1 ? 1 : f;

                // The int cast cuts off fractions, so a cost can round down to 0.
                MeltCost = (int)(MeltCost * f);

                if (EDActivityManager.Instance.IsMakeEquipActivity)
                {
                    return (int)(MeltCost * EDActivityManager.Instance.MakeDiscount);
                }
                else
                {
                    return MeltCost;
                }
            }
        }
    }

   
    #endregion

}
