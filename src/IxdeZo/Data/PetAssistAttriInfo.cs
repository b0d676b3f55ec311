/*
 * Holds one pet assist attribute and exposes it as a passive ISkillData. It carries table values
 * plus saved progress (Level, refine points, refine count). Templates come from table rows. A
 * saved entry is rebuilt by copying its template from PetManager.AllAssistAttriInfo by AttriID and
 * laying the saved progress on top, and GetSaveData writes back only that progress. TotalValue
 * grows linearly with Level and feeds SkillValue and ShowDescribe, while RefineUp rolls refine
 * points and raises Level when they reach the next level's cost from PetManager.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.DataInterface;
using UnityEngine;

namespace IxdeZo.Data
{
    /// <summary>
    /// 宠物技能的数据类
    /// </summary>
    public class PetAssistAttriInfo : ISkillData
    {

        /// <summary>
        /// 词条的等级
        /// </summary>
        public ObscuredInt Level;

        /// <summary>
        /// 词条的经验
        /// </summary>
        public ObscuredInt CurrentRefineValue;

        /// <summary>
        /// 初始值
        /// </summary>
        public ObscuredFloat InitValue;

        /// <summary>
        /// 每级增加的数值
        /// </summary>
        public ObscuredFloat DeltaValue;
        /// <summary>
        /// 词条ID
        /// </summary>
        public int AttriID;

        /// <summary>
        /// 所属宠物的品质
        /// </summary>
        public PetQualityType thisParent;

        /// <summary>
        /// 品质
        /// </summary>
        public AttriQualityType QualityType;
        
        /// <summary>
        /// 权重
        /// </summary>
        public ObscuredInt Weight;

        /// <summary>
        /// 强化次数
        /// </summary>
        public ObscuredInt RefineTimes = 0;

        /// <summary>
        /// 描述
        /// </summary>
        public string AttriDescribe;

        public PetAssistAttriInfo(PetAssistAttriData data)
        {
            AttriID = data.Id;
            AttriDescribe = data.Describe;
            InitValue = data.InitValue;
            DeltaValue = data.DeltaValue;
            Weight = data.Weight;

            // Enum.Parse throws if the quality string names no AttriQualityType member.
            QualityType = (AttriQualityType)Enum.Parse(typeof(AttriQualityType), data.AttriQualityType);
            // An empty or missing effect string leaves SkillEffect at its default value instead of
            // failing the parse.
            if (!string.IsNullOrEmpty(data.SkillEffect))
            {
                SkillEffect = (RoleSkillEffect)Enum.Parse(typeof(RoleSkillEffect), data.SkillEffect);
            }

        }

        #region 构造函数
        /// <summary>
        /// 通过存档数据来构造一个宠物技能
        /// </summary>
        /// <param name="data"></param>
        public PetAssistAttriInfo(PetAssistAttriSaveData data)
        {
            // The saved AttriID must exist among PetManager's templates, or Find returns null and
            // the GetCopy call throws. Table values come from that template copy; only Level,
            // RefineTimes and CurrentRefineValue come from the save.
            var tempInfo = Singleton<PetManager>.Instance.AllAssistAttriInfo.Find(t => t.AttriID == data.AttriID).GetCopy();
            AttriID = tempInfo.AttriID;
            AttriDescribe = tempInfo.AttriDescribe;
            InitValue = tempInfo.InitValue;
            DeltaValue = tempInfo.DeltaValue;
            QualityType = tempInfo.QualityType;
            Weight = tempInfo.Weight;
            SkillEffect = tempInfo.SkillEffect;
            Level = data.Level;
            RefineTimes = data.RefineTimes;
            CurrentRefineValue = data.CurrentRefineValue;
        }
        #endregion

        /// <summary>
        /// The skill name is the entry's description text.
        /// </summary>
        public string SkillName { get { return AttriDescribe; } }

        public SkillType SkillType { get { return SkillType.Passive; } }

        public RoleSkillEffect SkillEffect { get; private set; }

        /// <summary>
        /// 技能ID
        /// </summary>
        public int SkillID { get { return AttriID + 1000; } }

        public float SkillCD { get { return 1f; } }

        public float SkillLastTime { get { return 0f; } }

        public float SkillValue { get { return TotalValue; } }

        public float SkillFixDamage { get { return 1f; } }

        public PetAttriType AssistantType { get { return (PetAttriType)AttriID; } }

        /// <summary>
        /// Power is the per-quality factor from PetManager.PetAttriFightDic times Level: a factor
        /// of 20 at Level 3 gives 60.
        /// </summary>
        public int PetAttriPower { get { return Singleton<PetManager>.Instance.PetAttriFightDic[QualityType] * Level; } }

        /// <summary>
        /// 用来显示属性描述的
        /// </summary>
        public string ShowDescribe
        {
            get
            {
                // TotalValue is a fraction shown as a percent: 0.15 becomes "15.00%" and then
                // "15%", while 0.125 gives "12.50%", which is kept. The result fills the {0} slot
                // of AttriDescribe.
                float currentFloat = TotalValue * 100;
                string valueStr = string.Empty;
                valueStr = currentFloat.ToString("0.00") + "%";
                //因为全都是整数百分比,所以这里对小数点后面的0%也砍掉
                if (valueStr.Contains(".00%"))
                {
                    valueStr = valueStr.Replace(".00%", "%");
                }
                return string.Format(AttriDescribe, valueStr);
            }
        }

        public ObscuredFloat TotalValue
        {
            get
            {
                // Linear in Level: InitValue 0.05, DeltaValue 0.01 and Level 3 give 0.05 + 0.03 =
                // 0.08.
                return (float)(((float)InitValue + (float)DeltaValue * Level) * 1F);
            }
        }

        /// <summary>
        /// 升级需要的精华
        /// </summary>
        public ObscuredInt NextAttriRefineNum
        {
            get
            {
                return Singleton<PetManager>.Instance.GetRefineNum(Level + 1, thisParent);
            }
        }

        /// <summary>
        /// 获取下一次升级需要的等级
        /// </summary>
        public ObscuredInt NextLevelNum
        {
            get
            {
                return Singleton<PetManager>.Instance.GetRefineLevelNum(Level + 1, thisParent);
            }
        }

        /// <summary>
        /// 进行一次曲线升级
        /// </summary>
        /// <returns>返回强化的数值和精华数量</returns>
        public PetAttributeResult RefineUp()
        {
            // When the cost lookup for Level + 1 gives -1, no roll happens and null is returned,
            // with Level, points and count unchanged.
            if (NextAttriRefineNum == -1)
                return null;
            // Entries with weight 0 or less are left out of the weighted roll.
            List<RandomObject> refineNumList = new List<RandomObject>();
            foreach (RefineNumData item in MonoSingleton<LocalData>.Instance.RefineNumDataList)
            {
                RandomObject _randomObject = new RandomObject();
                _randomObject.Id = item.RefineResult;
                _randomObject.Weight = item.Weight;
                //添加需要随机的对象
                if (_randomObject.Weight > 0)
                {
                    refineNumList.Add(_randomObject);
                }
            }
            PetAttributeResult stReturnValue = new PetAttributeResult();
            // Takes the first of one random pick, so the refine table needs at least one
            // positive-weight entry.
            stReturnValue.RefineNum = RandomHelper.GetRandomList<RandomObject>(refineNumList, 1)[0].Id;
            stReturnValue.IsLevelUp = false;
            CurrentRefineValue += stReturnValue.RefineNum;
            // Points accumulate and are compared with the cost for Level + 1. With 40 points, a
            // roll of 15 and a cost of 50, the total of 55 passes and Level goes up by one. The
            // points are not reduced, and at most one level is gained per call.
            if (CurrentRefineValue >= NextAttriRefineNum)
            {
                Level += 1;
                stReturnValue.IsLevelUp = true;
            }
            RefineTimes += 1;
            return stReturnValue;
        }

        /// <summary>
        /// 获得存档信息
        /// </summary>
        /// <returns></returns>
        public PetAssistAttriSaveData GetSaveData()
        {
            // Only the ID and progress are saved; every other value is rebuilt from the template
            // when loading.
            return new PetAssistAttriSaveData()
            {
                AttriID = this.AttriID,
                Level = this.Level,
                CurrentRefineValue = this.CurrentRefineValue,
                RefineTimes = this.RefineTimes
            };
        }

        /// <summary>
        /// 宠物技能的拷贝
        /// </summary>
        /// <returns></returns>
        public PetAssistAttriInfo GetCopy()
        {
            // Shallow copy, so callers can change Level on the copy without touching the shared
            // template.
            return MemberwiseClone() as PetAssistAttriInfo;
        }

        /// <summary>
        /// 取得一份辅助数据类的拷贝来实现宠物词条的界面显示
        /// 操控LEVEL值可以找到相应的描述
        /// </summary>
        /// <param name="level"></param>
        public void SetAttriLevel(int level)
        {
            Level = level;
        }

    }
}
