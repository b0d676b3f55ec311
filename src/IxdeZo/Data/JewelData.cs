/*
 * Plain data holders for jewels. JewelData carries one configuration row. EquipedJewelClass
 * records which jewel sits in which numbered socket of which equipment position.
 * EquipJewelSaveData is the per-position form in which that socket layout is saved.
 */
using System;
using UnityEngine;
namespace IxdeZo.Data
{
    [System.Serializable]
    public class JewelData
    {
        public int Id;//宝石类型
        public int Level;//等级
        public float FinalValue;//产出的数值
        public string Name;//介绍等级产出加成数据
        public string Describe;//等级简况
        public string JeweEffectlType;//等级产出产型
        public string ThisJewelType;//宝石类型
        public int JewelSkillId;//宝石技能ID
        public int Price;//价格
        public int Power;//威力
    }
    public class EquipedJewelClass
    {
        public EquipPos Pos;//装备位置
        public int PosId;//装备位置Id
        public int JewelId;//宝石id
        /// <summary>
        /// JewelManager keeps one of these per filled socket in EquipedJewelRecords and finds it
        /// again by position and socket number when the jewel is taken out.
        /// </summary>
        public EquipedJewelClass(EquipPos pos, int posId, int jewelId)
        {
            Pos = pos;
            PosId = posId;
            JewelId = jewelId;
        }
    }
    public class EquipJewelSaveData
    {
        public string EquipPos;//装备位置
        /// <summary>
        /// A JSON object mapping each socket number to a jewel id, with an empty string for an
        /// empty socket, as SaveEquipedList writes it.
        /// </summary>
        public string JewelIDs;//宝石Id
    }
}
