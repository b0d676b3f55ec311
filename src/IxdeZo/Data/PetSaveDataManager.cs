/*
 * Declares the pet table row, the per-pet and fragment save records, and TempPetClass.
 * TempPetClass is an IPetData built only from two comma-separated strings of assist attribute IDs
 * and levels. It pairs the two lists by position, copies each matching template from
 * PetManager.AllAssistAttriInfo, sets its level and uses the result as its skill list. Its other
 * members are fixed values or plain properties.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.DataInterface;
using LitJson;
using FensaVel;
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// 宠物的表数据
    /// </summary>
    [Serializable]
    public class PetData
    {
        /// <summary>
        /// 宠物及其品质ID。十位数代表品质，个位代表第几号
        /// </summary>
        public int PetId;
        /// <summary>
        /// 宠物名称
        /// </summary>
        public string PetName;

        /// <summary>
        /// 品质
        /// </summary>
        public string Quality;

        /// <summary>
        /// 生命值默认
        /// </summary>
        public float InitHp;

        /// <summary>
        /// 生命值固定增长
        /// </summary>
        public float InitHPDelta;

        /// <summary>
        /// 生命值星级增长
        /// </summary>
        public float StarHPDelta;

        /// <summary>
        /// 攻击力默认
        /// </summary>
        public float InitAttack;

        /// <summary>
        /// 攻击力固定增长
        /// </summary>
        public float InitAttackDelta;

        /// <summary>
        /// 攻击力星级增长
        /// </summary>
        public float StarAttackDelta;

        /// <summary>
        /// 升级合并需求碎片
        /// </summary>
        public int ChangeFragNum;


        /// <summary>
        /// 宠物获取方法
        /// </summary>
        public string PetSource;


        /// <summary>
        /// 宠物介绍
        /// </summary>
        public string PetDescribe;
    }

    /// <summary>
    /// Per-pet save record; the assist attributes are kept as a single string in PetAssistSaveArray
    /// rather than as objects.
    /// </summary>
    public class PetSaveData
    {
        /// <summary>
        /// 宠物ID
        /// </summary>
        public int PetId;

        /// <summary>
        /// 宠物星级
        /// </summary>
        public int CurrentStar;

        /// <summary>
        /// 宠物等级
        /// </summary>
        public int CurrentLevel;

        /// <summary>
        /// 宠物经验
        /// </summary>
        public int CurExp;

        /// <summary>
        /// 宠物状态
        /// </summary>
        public string PetState;


        /// <summary>
        /// 宠物涂鸦类型
        /// </summary>
        public int ColorType;

        /// <summary>
        /// 宠物技能
        /// </summary>
        public PetSkillSaveData PetSkillSaveData;

        /// <summary>
        /// 特殊技能 存档ID数组
        /// </summary>
        public string PetAssistSaveArray;
    };

    /// <summary>
    /// Save entry pairing a pet ID with an integer Value.
    /// </summary>
    public class PetFragSaveData
    {
        public int PetId;

        public int Value;

    }

    public class TempPetClass : IPetData
    {
        /// <summary>
        /// 初始化的时候仅仅从截取的存档数据中组织数据结构
        /// </summary>
        /// <param name="petAttri"></param>
        /// <param name="attriLevel"></param>
        public TempPetClass(string petAttri, string attriLevel)
        {
            //首先定义一个对象字典的容器
            List<ISkillData> tempList = new List<ISkillData>();
            //在定义一个储存技能ID的容器
            List<int> attriList = new List<int>();

            //在定义一个储存技能等级的容器
            List<int> attriLevelList = new List<int>();

            //进行最开始id数据的处理
            string[] tempIDStrList = petAttri.Split(',');
            foreach (var item in tempIDStrList)
            {
                // Int32.Parse throws FormatException on any piece that is not a whole number.
                attriList.Add(Int32.Parse(item));
            }
            //进行等级数据的数据处理
            string[] tempLevelSrtList = attriLevel.Split(',');
            foreach (var item in tempLevelSrtList)
            {
                attriLevelList.Add(Int32.Parse(item));
            }
            // IDs and levels are paired by index: "3,7" with "2,5" gives attribute 3 at level 2
            // and attribute 7 at level 5. The level list needs at least as many entries as the ID
            // list, and extra levels are ignored.
            for (int i = 0; i < attriList.Count; i++)
            {
                // Each ID must exist among the templates, or Find returns null and GetCopy throws.
                // The copy keeps SetAttriLevel from changing the shared template.
                var tempAsObject = Singleton<PetManager>.Instance.AllAssistAttriInfo.Find(t => t.AttriID == attriList[i]).GetCopy();
                tempAsObject.SetAttriLevel(attriLevelList[i]);
                tempList.Add(tempAsObject);
            };

            this.MySkillList = tempList;
        }

        public int PetID { get; private set; }
        public string PetName { get; private set; }
        /// <summary>
        /// Movement, material, interval and scale are fixed constants rather than read from data.
        /// </summary>
        public float MoveSpeed => 1;
        public string PetModelName => "Pet_" + PetID;
        public int MaterialID => 2;
        public float SkillInterval => 1;

        public float ScaleValue => 1;
        public List<ISkillData> MySkillList { get; set; }
        public float Height { get; set; }
        public float ColliderRadius { get; set; }
    }
}
