/*
 * Keeps the hero's jewel state. This state has several parts: a catalog keyed by jewel id; per-id
 * bag counts and equipped counts; a per-position map of numbered sockets; and a flat list of
 * socket records. The socketing and unsocketing paths update these parts together. InitLocalData
 * builds the catalog and the per-effect-type top levels. InitNewHeroData or one of the load
 * methods then seeds sockets, counts and the level-milestone dictionaries, so they depend on the
 * catalog being there first. Merging spends three identical jewels and gold to gain the jewel
 * whose id is one higher. Most changes are saved locally and to the server, and raise
 * UserDataEventManager events tagged with a string.
 */
using System.Collections.Generic;
using LitJson;
using FensaVel;
using System;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// 宝石管理器
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class JewelManager : Singleton<JewelManager>
    {
        /// <summary>
        /// 全部宝石列表
        /// </summary>
        public Dictionary<int, JewelBaseInfo> AllJewelList = new Dictionary<int, JewelBaseInfo>();

        /// <summary>
        /// 宝石类型的最大等级字典
        /// </summary>
        public Dictionary<JewelEffectType, int> JewelMaxLevelDic = new Dictionary<JewelEffectType, int>();

        /// <summary>
        /// 已装备宝石index=宝石id，value=宝石数量
        /// </summary>
        public Dictionary<int, int> EquipedJewelList = new Dictionary<int, int>();

        /// <summary>
        /// 宝石背包列表 index=宝石id，value=宝石数量
        /// </summary>
        public Dictionary<int, int> JewelsBag = new Dictionary<int, int>();

        /// <summary>
        /// 装备配有宝石的字典,key为装备位置，value为孔的序列号与宝石（如有三个孔，则序列为1，2，3）
        /// </summary>
        public Dictionary<EquipPos, Dictionary<int,JewelBaseInfo>> EquipJewelDic = new Dictionary<EquipPos, Dictionary<int, JewelBaseInfo>>();

        /// <summary>
        /// 全部宝石技能
        /// </summary>
        public Dictionary<int, JewelSkillInfo> AllJewelSkillDic = new Dictionary<int, JewelSkillInfo>();

        /// <summary>
        /// 制作中的列表（PS：实为升级中的列表）
        /// </summary>
        public List<JewelBaseInfo> MeltJewelList = new List<JewelBaseInfo>();

        /// <summary>
        /// 装备宝石记录值，用于解装时的查找，同步在解装，取下等操作中
        /// </summary>
        public List<EquipedJewelClass> EquipedJewelRecords = new List<EquipedJewelClass>();

        /// <summary>
        /// 记录宝石等级消耗金币
        /// </summary>
        public Dictionary<int, int> JewelLevelUpPriceDic = new Dictionary<int, int>();

        /// <summary>
        /// 记录是否升级到达某个等级
        /// </summary>
        public Dictionary<int, bool> CommonJewelLevelDic = new Dictionary<int, bool>();

        /// <summary>
        /// 记录是否升级到达某个等级
        /// </summary>
        public Dictionary<int, bool> SuperJewelLevelDic = new Dictionary<int, bool>();

        /// <summary>
        /// Fixed at 3. AutoJewelLevelUp loops while the level is below it, so one-click merging
        /// works on levels 1 and 2 only, producing at most level 3.
        /// </summary>
        public int AutoLevel
        {
            get
            {
                return 3;
            }
        }
        /// <summary>
        /// Resets all per-hero jewel state. It indexes JewelMaxLevelDic by Agility and
        /// Gem_StarFall, so InitLocalData must already have run and the catalog must hold both
        /// effect types.
        /// </summary>
        public override void InitNewHeroData()
        {
            EquipJewelDic.Clear();
            EquipedJewelList.Clear();
            JewelsBag.Clear();
            EquipedJewelRecords.Clear();
            CommonJewelLevelDic.Clear();
            SuperJewelLevelDic.Clear();

            // The socket map was just cleared, so each call takes GenerateEquipDic's add branch.
            // Each position gets as many empty sockets as the item worn there has jewel slots, or
            // none when the slot is empty.
            GenerateEquipDic(EquipPos.Armour);
            GenerateEquipDic(EquipPos.Boots);
            GenerateEquipDic(EquipPos.Glove);
            GenerateEquipDic(EquipPos.Helmet);
            GenerateEquipDic(EquipPos.Necklace);
            GenerateEquipDic(EquipPos.OHWeapon);
            GenerateEquipDic(EquipPos.Ring);
            GenerateEquipDic(EquipPos.Weapon);
			
			//宝石背包  宝石已装备列表
            foreach(var item in AllJewelList)
            {
				// Every catalog id starts at zero, so later indexer reads and writes by id always
				// find a key. The Clear calls above are what keep these Adds from hitting
				// duplicate keys left by InitLocalData.
				JewelsBag.Add(item.Key, 0);
				EquipedJewelList.Add(item.Key, 0);
            }

            #region 初始化宝石升级任务字典

            // One milestone flag is created per level from 1 to the top Agility level, and this
            // range serves every common jewel. Super jewels use the top Gem_StarFall level
            // instead. RecordJewelLevel indexes these by a jewel's Level, so every level in use
            // must fall inside the range. A top level of 5 gives keys 1 to 5, all false.
            for (int i = 1; i <= JewelMaxLevelDic[JewelEffectType.Agility]; i++)
            {
                CommonJewelLevelDic.Add(i, false);
            }
            for (int i = 1; i <= JewelMaxLevelDic[JewelEffectType.Gem_StarFall]; i++)
            {
                SuperJewelLevelDic.Add(i, false);
            }
            #endregion
		}
		
      

        
        /// <summary>
        /// 在游戏开始时获取数据库中所有宝石
        /// </summary>
        public override void InitLocalData()
        {
            // Everything is cleared before rebuilding, since the Dictionary.Add calls below throw
            // on a key that is already present.
            AllJewelSkillDic.Clear();
            AllJewelList.Clear();
            JewelMaxLevelDic.Clear();
            JewelsBag.Clear();
            EquipedJewelList.Clear();

            //得到所有宝石技能
            LocalData.Instance.AllJewelSkill.ForEach(delegate(JewelSkillData t)
            {
                AllJewelSkillDic.Add(t.Id, new JewelSkillInfo(t));
            });
            //得到所有宝石
            foreach (var item in LocalData.Instance.AllJewelData)
            {
                // A nonzero skill id is the only thing that makes a jewel super; all others become
                // CommonJewelInfo.
                if (item.JewelSkillId != 0)
                {
                    SuperJewelInfo info = new SuperJewelInfo(item);
                    AllJewelList.Add(item.Id, info);
                }
                else
                {
                    CommonJewelInfo info = new CommonJewelInfo(item);
                    AllJewelList.Add(item.Id, info);
                }
            }
            //得到每种宝石类型的最大等级，
            foreach (var item in AllJewelList)
            {
                // Each jewel overwrites the value for its effect type, so what remains is the
                // Level of the last jewel of that type enumerated. It is the highest level when a
                // type's rows run in ascending level order, for example 1, 2, 3 leaving 3.
                if (JewelMaxLevelDic.ContainsKey(item.Value.JewelEffectlType))
                {
                    JewelMaxLevelDic[item.Value.JewelEffectlType] = item.Value.Level;
                }
                else
                {
                    JewelMaxLevelDic.Add(item.Value.JewelEffectlType, item.Value.Level);
                }
            }
			
			//宝石背包  宝石已装备列表
            foreach(var item in AllJewelList)
            {
				// The bag and equipped counts are seeded with zero for every catalog id here as
				// well, so the indexers in the rest of the class can be used right after catalog
				// loading.
				JewelsBag.Add(item.Key, 0);
				EquipedJewelList.Add(item.Key, 0);
            }
		}
		
        #region 宝石背包  添加宝石，使用宝石，卸下宝石

        /// <summary>
        /// 获得新宝石（生成）
        /// </summary>
        /// <param name="jewel"></param>
        /// <param name="num"></param>
        public void GainNewJewel(JewelBaseInfo jewel,int num=1)
        {
            // A null jewel is ignored without saving or raising an event.
            if (jewel == null)
            {
                return;
            }
            // An id missing from the bag is added with the gained count rather than failing.
            if (JewelsBag.ContainsKey(jewel.Id))
            {
                JewelsBag[jewel.Id] += num;
            }
            else
            {
                JewelsBag.Add(jewel.Id, num);
            }

            //添加任务  升级宝石时进行判断
            RecordJewelLevel(jewel);
            // The bag is saved on every gain, so callers that return several jewel kinds cause one
            // save per kind.
            SaveBagJewel();
            //刷新事件

            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "JewelChange");
        }

        /// <summary>
        /// Flags the jewel's level as reached in the common or super milestone dictionary. Task
        /// data is saved only when a flag first turns true. The indexer needs the level key to
        /// exist, as seeded by InitNewHeroData or the loaders.
        /// </summary>
        private void RecordJewelLevel(JewelBaseInfo jewel)
        {
            Dictionary<int, bool> levelDic = jewel.ThisJewelType == JewelType.Common ? CommonJewelLevelDic : SuperJewelLevelDic;
            if (levelDic[jewel.Level] == false)
            {
                levelDic[jewel.Level] = true;
                SaveJewelTaskData();
            }
        }

        /// <summary>
        /// 使用宝石（解锁宝石时调用减去宝石数，升级中减宝石数）
        /// </summary>
        /// <param name="jewel"></param>
        /// <param name="num"></param>
        public void UseJewel(JewelBaseInfo jewel, int num = 1)
        {
            // When the bag holds fewer than num, the count is left as it was. The bag is still
            // saved and the change event still fires, and nothing tells the caller that no jewel
            // was taken.
            if (JewelsBag[jewel.Id] >= num)
            {
                JewelsBag[jewel.Id] -= num;
            }
            SaveBagJewel();
            //刷新事件
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "JewelChange");
        }
        #endregion

        #region 镶嵌宝石，拆卸宝石，一键拆除列表

        /// <summary>
        /// 装备宝石
        /// </summary>
        /// <param name="posID">装备哪个位置的宝石</param>
        public bool EquipJewel(EquipPos pos, JewelBaseInfo jewel, int posID)
        {
            // The one-legendary rule applies only to super jewels socketed in the weapon position.
            // leastSuperId is the id of the first super jewel met while enumerating the catalog.
            if (pos == EquipPos.Weapon && jewel.ThisJewelType == JewelType.Super)
            {
                //找字典里最小的id值为目前最小的极品宝石
                int leastSuperId = 0;
                foreach (var i in AllJewelList)
                {
                    if (i.Value.ThisJewelType == JewelType.Super)
                    {
                        leastSuperId = i.Value.Id;
                        break;
                    }
                }

                // Any record with an id at or above leastSuperId counts as a super jewel, whatever
                // its position. A match at the same socket number as the target is let through, so
                // the super jewel there can be swapped.
                EquipedJewelClass cc = EquipedJewelRecords.Find(delegate (EquipedJewelClass t) { return t.JewelId >= leastSuperId; });
                if (cc!=null && cc.PosId != posID)
                {
                    MessageHelper.ShowShortMessage("传奇宝石只能装备一颗！");
                    return false;
                }
            }
            // Socketing needs an item worn at that position. Otherwise the method returns false
            // and nothing changes.
            if (User.Me.CurHero.EquipedList[pos] != null)
            {
                //装备宝石到装备上
                jewel.EquipJewel(pos, posID);
                //减少宝石背包内的宝石数
                UseJewel(jewel);
                //战斗力变化
                Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "Jewel");
                // Combat power listeners are told first, then the general UI listeners, and only
                // then is the new socket layout saved.
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "EquipJewel");

                SaveEquipedList();
                return true;

            }
            return false;
        }
        /// <summary>
        /// 取下某装备上的宝石
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="posId"></param>
        public void UnEquipJewel(EquipPos pos, int posId)
        {
            // The helper does all bookkeeping and returns the jewel to the bag. An already empty
            // socket makes it do nothing, but the events and the save below still happen.
            UnEquipJewelHelper(pos, posId);
            //战斗力变化
            Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "Jewel");
            Singleton<UserDataEventManager>.Instance.OnValueChange( null, null, "UnEquipJewel");

            SaveEquipedList();
        }

        /// <summary>
        /// 一键拆除一样的宝石
        /// </summary>
        /// <param name="jewelId"></param>
        public void UnloadOneKindJewel(int jewelId)
        {
            //找宝石数和位置
            List<EquipedJewelClass> classList = EquipedJewelRecords.FindAll(delegate(EquipedJewelClass t) { return t.JewelId == jewelId; });
            // Each matching record frees its socket, and the count of records gives the number of
            // jewels to return.
            int num = 0;
            foreach (var item in classList)
            {
                EquipJewelDic[item.Pos][item.PosId] = null;
                num++;
            }

            // Records are removed in a second pass over the separate FindAll result, so
            // EquipedJewelRecords is never changed while being enumerated.
            for (int i = 0; i < classList.Count; i++)
            {
                EquipedJewelRecords.Remove(classList[i]);
            }
            // All freed copies go back through one GainNewJewel call, so the bag is saved once.
            // When nothing matched, zero is added and the bag is still saved.
            EquipedJewelList[jewelId] -= num;
            GainNewJewel(AllJewelList[jewelId], num);
            //战斗力变化
            Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "Jewel");
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "UnloadOneKindJewel");

            SaveEquipedList();
        }

        /// <summary>
        /// 一键拆除某部位全部宝石
        /// </summary>
        /// <param name="pos"></param>
        public void UnloadOneEquipJewel(EquipPos pos)
        {
            // The sockets are emptied but kept, unlike TakeOffEquip, which rebuilds the position's
            // socket map afterwards.
            List<EquipedJewelClass> classList = EquipedJewelRecords.FindAll(delegate(EquipedJewelClass t) { return t.Pos == pos; });

            // Freed jewels are grouped by catalog instance, and AllJewelList hands out one
            // instance per id, so this counts per id. For example, two of id 7 and one of id 9
            // give {7: 2, 9: 1}, which means two GainNewJewel calls.
            Dictionary<JewelBaseInfo, int> _JewelCountDic = new Dictionary<JewelBaseInfo, int>();
            foreach (var item in classList)
            {
                EquipJewelDic[item.Pos][item.PosId] = null;
                //取得宝石id并记录数量
                if (_JewelCountDic.ContainsKey(AllJewelList[item.JewelId]))
                {
                    _JewelCountDic[AllJewelList[item.JewelId]]++;
                }
                else
                {
                    _JewelCountDic.Add(AllJewelList[item.JewelId], 1);
                }
            }
            for (int i = 0; i < classList.Count; i++)
            {
                EquipedJewelRecords.Remove(classList[i]);
            }
            //将消去的宝石信息重新添加到宝石仓库里
            foreach (var item in _JewelCountDic)
            {
                // Each GainNewJewel call also saves the bag and may record a level milestone.
                GainNewJewel(item.Key, item.Value);
                EquipedJewelList[item.Key.Id] -= item.Value;
            }
            //战斗力变化
            Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "Jewel");
            Singleton<UserDataEventManager>.Instance.OnValueChange( null, null, "UnloadOneEquipJewel");


            SaveEquipedList();
        }

        /// <summary>
        /// 一键拆除所有装备宝石
        /// </summary>
        public void UnloadAllJewel()
        {
            // Enumerating the records directly works because nothing is removed inside the loop;
            // the list is cleared afterwards. Each record returns one jewel, so the bag is saved
            // once per socketed jewel.
            foreach (var item in EquipedJewelRecords)
            {
                EquipJewelDic[item.Pos][item.PosId] = null;
                EquipedJewelList[item.JewelId] -= 1;
                GainNewJewel(AllJewelList[item.JewelId], 1);
            }
            EquipedJewelRecords.Clear();
            //战斗力变化
            Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "Jewel");
            Singleton<UserDataEventManager>.Instance.OnValueChange( null, null, "UnloadAllJewel");


            SaveEquipedList();
        }
        #endregion

        #region 装备脱下时宝石处理
        /// <summary>
        /// Returns every jewel in the position's sockets to the bag, as UnloadOneEquipJewel does.
        /// It then rebuilds the socket map from whatever is worn there now, and raises no events.
        /// </summary>
        public void TakeOffEquip(EquipPos pos)
        {
            List<EquipedJewelClass> classList = EquipedJewelRecords.FindAll(delegate(EquipedJewelClass t) { return t.Pos == pos; });
            Dictionary<JewelBaseInfo, int> _JewelCountDic = new Dictionary<JewelBaseInfo, int>();
            foreach (var item in classList)
            {
                EquipJewelDic[item.Pos][item.PosId] = null;
                //取得宝石id并记录数量
                if (_JewelCountDic.ContainsKey(AllJewelList[item.JewelId]))
                {
                    _JewelCountDic[AllJewelList[item.JewelId]]++;
                }
                else
                {
                    _JewelCountDic.Add(AllJewelList[item.JewelId], 1);
                }
            }
            //将消去的宝石信息重新添加到宝石仓库里
            for (int i = 0; i < classList.Count; i++)
            {
                EquipedJewelRecords.Remove(classList[i]);
            }
            foreach (var item in _JewelCountDic)
            {
                GainNewJewel(item.Key, item.Value);
                EquipedJewelList[item.Key.Id] -= item.Value;
            }


            // GenerateEquipDic reads the item currently in the hero's equipped list. The new
            // socket count therefore depends on whether that list has already changed; an empty
            // slot leaves no sockets.
            GenerateEquipDic(pos);

            SaveEquipedList();
        }
        /// <summary>
        /// 重新锻造装备
        /// </summary>
        /// <param name="oldEquip"></param>
        /// <param name="newEquip"></param>
        public void ChangeEquip(EquipInfo oldEquip, EquipInfo newEquip)
        {
            //如果旧装备为null，代表第一次锻造
            if (oldEquip == null)
            {
                GenerateEquipDic(newEquip.EquipPosition);
                return;
            }
            //如果是强化或者洗练，则不丢弃原有的宝石
            if (newEquip.JewelNum >= oldEquip.JewelNum)
            {
                //对比新装备的宝石孔
                int jewelCount = newEquip.JewelNum;
                Dictionary<int, JewelBaseInfo> _dic = EquipJewelDic[oldEquip.EquipPosition];
                for (int i = 1; i <= jewelCount; i++)
                {
                    if (i > _dic.Count)
                    {
                        _dic.Add(i, null);
                    }
                }
                
                SaveEquipedList();
                return;
            }
            else
            {
                //对比新装备的宝石孔
                int jewelCount = newEquip.JewelNum;
                // With fewer slots, every socket numbered above the new count is emptied, with its
                // jewel returned to the bag, and then deleted. For example, going from 3 slots to
                // 1 removes sockets 2 and 3.
                Dictionary<int, JewelBaseInfo> _dic = EquipJewelDic[oldEquip.EquipPosition];
                int oldCount = _dic.Count;
                // oldCount is taken before any removal, and a for loop is used because entries are
                // removed from _dic during the loop.
                for (int i = 1; i <= oldCount; i++)
                {
                    if (i > jewelCount)
                    {
                        UnEquipJewelHelper(oldEquip.EquipPosition, i);
                        _dic.Remove(i);
                    }
                }

                SaveEquipedList();
                return;
            }
            
            
            
        }
        #endregion

        #region 宝石合成

        /// <summary>
        /// 添加升级的宝石到合成列表
        /// </summary>
        /// <param name="jewel"></param>
        public void AddJewelToMeltList(JewelBaseInfo jewel)
        {
            // Clearing first means the list only ever holds one jewel kind. It gets three
            // references to the same jewel, and JewelLevelUp reads only the first. The bag is not
            // changed here.
            MeltJewelList.Clear();
            //数量小于3 不满足升级条件
            if (JewelsBag[jewel.Id] < 3)
            {
                MessageHelper.ShowShortMessage("合成需要3个相同宝石！");
                return;
            }
            //如果已是最高级
            if (jewel.Level >= JewelMaxLevelDic[jewel.JewelEffectlType])
            {
                MessageHelper.ShowShortMessage("该宝石已达最高等级！");
                return;
            }
            for (int i = 0; i < 3; i++)
            {
                MeltJewelList.Add(jewel);
            }
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "AddJewelToMeltList");
        }
        /// <summary>
        /// 取消宝石合成列表
        /// </summary>
        public void ClearJewelList()
        {
            MeltJewelList.Clear();
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "ClearJewelList");
        }
        /// <summary>
        /// 执行宝石升级
        /// </summary>
        public void JewelLevelUp()
        {
            if (MeltJewelList == null || MeltJewelList.Count == 0)
            {
                return;
            }
            JewelBaseInfo jewel = MeltJewelList[0];
            // The merge goes ahead only when RewardHelper.IsCostAvailable returns true for the
            // jewel's Price in gold.
            if (RewardHelper.IsCostAvailable(UsedItemType.Gold,jewel.Price, "purchase"))
            {
                int jewelID = jewel.Id;

                // Three copies leave the bag directly rather than through UseJewel. The result is
                // the catalog entry with the next id, and GainNewJewel saves the bag and records
                // the new level. For example, with four of id 12, one id 12 is left and one id 13
                // is gained.
                JewelsBag[jewel.Id] -= 3;
                GainNewJewel(AllJewelList[jewelID + 1], 1);
                
                //如果数量小于3 不满足升级条件
                if (JewelsBag[jewel.Id] < 3)
                {

                    // With fewer than three left, the list is emptied, so a further call does
                    // nothing. Otherwise it stays loaded for another merge of the same jewel.
                    MeltJewelList.Clear();
                }

                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "JewelLevelUp");
            }
            
        }
        #endregion


        /// <summary>
        /// 统计所有极品宝石给的战力
        /// </summary>
        /// <returns></returns>
        public int GetFightPower()
        {
            // Adds 1000 for each distinct super jewel id with a nonzero equipped count, not for
            // each copy. For example, two copies of one super jewel plus one of another give 2000.
            int fightPower = 0;
            foreach (var item in EquipedJewelList)
            {
                JewelBaseInfo jewel = Singleton<JewelManager>.Instance.AllJewelList[item.Key];
                if (jewel.ThisJewelType == JewelType.Super&&item.Value>0)
                {
                    fightPower += 1000;
                }
            }
            return fightPower;
        }


        /// <summary>
        ///一键升级 
        /// </summary>
        public void AutoJewelLevelUp()
        {
            // For level 1 and then level 2, this collects bag jewels of that level with three or
            // more copies and merges each until fewer than three remain. Jewels made in the
            // level-1 pass are counted in the level-2 pass, so nine of a level-1 jewel end as one
            // level-3 jewel. thejewels is not cleared between levels, but level-1 entries no
            // longer pass the while test.
            int level = 1;
            bool jewelup;
            List<JewelBaseInfo> thejewels = new List<JewelBaseInfo>();
            for (int i = 1; i < AutoLevel; i++)
            {
                level = i;
                // This pass only reads the bag. All count changes happen in the loop below, after
                // enumeration is over.
                foreach (var item in JewelsBag)
                {
                    JewelBaseInfo jewel = AllJewelList[item.Key];
                    if (jewel.Level == level && item.Value >= 3)
                    {
                        thejewels.Add(jewel);
                    }
                }
                foreach (var j in thejewels)
                {
                    while (JewelsBag[j.Id] >= 3)
                    {
                        // The first failed merge, from lack of gold or a top-level jewel, ends the
                        // whole run. The bag is then saved once, since JewelUp itself does not
                        // save it.
                        jewelup = JewelUp(j);
                        if (jewelup == false)
                        {
                            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "JewelChange");
                            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "AutoJewelLevelUp");
                            SaveBagJewel();
                            return;
                        }
                    }
                }
            }
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "AutoJewelLevelUp");
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "JewelChange");
            SaveBagJewel();
            return;
        }
        /// <summary>
        /// 得到这些宝石给的属性 方法1
        /// </summary>
        /// <param name="theList"></param>
        /// <returns></returns>
        public FLAttribute GetJewelAttribute(Dictionary<int, JewelBaseInfo> theList)
        {

            // Sums each socketed common jewel's FinalValue into its attribute. Empty sockets and
            // super jewels add nothing, and a null or empty map gives an empty attribute.
            FLAttribute attribute = new FLAttribute();
            if (theList == null || theList.Count == 0) return attribute;

            foreach (var item in theList)
            {
                JewelBaseInfo jewel = item.Value;
                if (jewel != null && jewel.ThisJewelType == JewelType.Common)
                {
                    // The cast holds as long as every jewel of Common type in the catalog is a
                    // CommonJewelInfo.
                    attribute.AddAttriValue(((CommonJewelInfo)jewel).thisFL, jewel.FinalValue);
                }
            }

            return attribute;
        }
        /// <summary>
        /// 解装帮助类
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="posId"></param>
        public void UnEquipJewelHelper(EquipPos pos, int posId)
        {
            // Removes one jewel from a socket. It clears the socket, lowers the equipped count,
            // drops the matching record and returns the jewel to the bag. Both indexers need the
            // position and socket number to exist. Power events and saving the socket map are left
            // to the callers.
            JewelBaseInfo jewel = EquipJewelDic[pos][posId];
            if (jewel != null)
            {
                EquipJewelDic[pos][posId] = null;
                EquipedJewelList[jewel.Id] -= 1;
                EquipedJewelClass ecj = EquipedJewelRecords.Find(delegate (EquipedJewelClass t) { return t.Pos == pos && t.PosId == posId; });
                // If no record matches, Find yields null and List.Remove just returns false, so
                // the rest still runs.
                EquipedJewelRecords.Remove(ecj);
                GainNewJewel(jewel);
            }
        }
        /// <summary>
        /// 返回某个部位的宝石加成
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public FLAttribute GetJewelPosAttribute(EquipPos pos)
        {
            return GetJewelAttribute(EquipJewelDic[pos]);
        }
        /// <summary>
        /// 返回某部位的极品宝石对象
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public SuperJewelInfo GetSuperJewelPos(EquipPos pos)
        {
            // Returns the first super jewel found in the position's sockets, or null if there is
            // none.
            foreach (var item in EquipJewelDic[pos])
            {
                if (item.Value != null && item.Value.ThisJewelType == JewelType.Super)
                {
                    return item.Value as SuperJewelInfo;
                }
            }
            return null;
        }
        /// <summary>
        ///一件升级 
        /// </summary>
        /// <param name="jewel"></param>
        /// <returns></returns>
        private bool JewelUp(JewelBaseInfo jewel)
        {
            //判断金币和宝石数是否足够
            if (JewelsBag[jewel.Id] >= 3 && User.Me.CurHero.Gold >= jewel.Price)
            {
                //未达到最高级
                if (jewel.Level < JewelMaxLevelDic[jewel.JewelEffectlType])
                {
                    if (RewardHelper.IsCostAvailable(UsedItemType.Gold, jewel.Price, "purchase"))
                    {


                        // The next level is assumed to be id + 1, the same convention as
                        // JewelLevelUp. The milestone is recorded as in GainNewJewel. The bag
                        // is only updated in memory; the caller saves it.
                        JewelsBag[jewel.Id + 1]++;
                        // The increment needs id + 1 to be in the bag already, which the
                        // zero-seeding of every catalog id provides.
                        RecordJewelLevel(AllJewelList[jewel.Id + 1]);
                        JewelsBag[jewel.Id] -= 3;

                        return true;
                    }
                    else return false;
                }
                else
                {

                    // A jewel at top level returns false, which makes AutoJewelLevelUp stop the
                    // whole run, not just skip this jewel.
                    return false;
                }
            }
            else
            {

                // In AutoJewelLevelUp the loop has already ensured three copies, so reaching here
                // there means the hero's gold is below the price.
                return false;
            }


        }
        /// <summary>
        /// 得到这些宝石给的总属性
        /// </summary>
        /// <param name="theList"></param>
        /// <returns></returns>
        public FLAttribute GetJewelAttribute(Dictionary<int, int> theList)
        {

            // Counts-based version: each common jewel's FinalValue is multiplied by its count. For
            // example, 3 of a jewel worth 12.5 add 37.5. Zero counts and super jewels are skipped.
            FLAttribute attribute = new FLAttribute();
            if (theList == null || theList.Count == 0) return attribute;

            foreach (var item in theList)
            {
                if (item.Value > 0)
                {
                    JewelBaseInfo jewel = AllJewelList[item.Key];
                    if (jewel.ThisJewelType == JewelType.Common)
                    {
                        attribute.AddAttriValue(((CommonJewelInfo)jewel).thisFL, jewel.FinalValue * item.Value);
                    }
                }
            }

            return attribute;
        }

        /// <summary>
        /// 生成装备孔的宝石字典
        /// </summary>
        private void GenerateEquipDic(EquipPos pos)
        {
            // Both branches build the same map: socket numbers 1 to the worn item's JewelNum, all
            // empty. A JewelNum of 3 gives {1, 2, 3}. Replacing an existing map drops any jewels
            // still in it without returning them to the bag, so callers such as TakeOffEquip free
            // them first.
            if (EquipJewelDic.ContainsKey(pos))//已存在该字典  存在则代表初始化已生成该字段，存在可换装了，需要变动
            {
                Dictionary<int, JewelBaseInfo> jdic = new Dictionary<int, JewelBaseInfo>();
                int jewelCount = 0;
                if (User.Me.CurHero.EquipedList[pos] != null)
                {
                    jewelCount = User.Me.CurHero.EquipedList[pos].JewelNum;
                }
                for (int i = 0; i < jewelCount; i++)
                {
                    jdic.Add(i + 1, null);
                }
                EquipJewelDic[pos] = jdic;                
            }
            else //不存在，为初始化字段
            {
                Dictionary<int, JewelBaseInfo> jdic = new Dictionary<int, JewelBaseInfo>();
                int jewelCount = 0;
                if (User.Me.CurHero.EquipedList[pos] != null)
                {
                    jewelCount = User.Me.CurHero.EquipedList[pos].JewelNum;
                }
                for (int i = 0; i < jewelCount; i++)
                {
                    jdic.Add(i + 1, null);
                }
                EquipJewelDic.Add(pos, jdic);
            }
        }

        /// <summary>
        /// 保存宝石装备数据  说有参，产生一个List数据
        /// </summary>
        public void SaveEquipedList(out List<EquipJewelSaveData> outSaveList)
        {
            // Builds the same save list as the overload below and stores it locally. It hands the
            // list back through outSaveList instead of sending it to the server.
            List<EquipJewelSaveData> thisSaveList = new List<EquipJewelSaveData>();
            foreach (var temp in EquipJewelDic)
            {
                EquipJewelSaveData theData = new EquipJewelSaveData();
                theData.EquipPos = temp.Key.ToString();
                JsonData jewelIdList = new JsonData();
                foreach (var itm in temp.Value)
                {
                    if (itm.Value != null)
                    {
                        // Socket keys become strings in the JSON object. For example, socket 1
                        // holding jewel 7 and socket 2 empty give {"1":7,"2":""}.
                        jewelIdList[itm.Key.ToString()] = itm.Value.Id;
                    }
                    else
                    {
                        jewelIdList[itm.Key.ToString()] = string.Empty;
                    }
                }
                theData.JewelIDs = jewelIdList.ToJson();
                thisSaveList.Add(theData);
            }
            LocalSaveDataManager.Instance.SaveHeroData("JewelEquiped", thisSaveList);
            outSaveList = thisSaveList;
        }
        /// <summary>
        /// Serialises every position's sockets, saves them locally under the same key, and also
        /// sends the list to the server.
        /// </summary>
        public void SaveEquipedList()
        {
            List<EquipJewelSaveData> thisSaveList = new List<EquipJewelSaveData>();
            foreach (var temp in EquipJewelDic)
            {
                EquipJewelSaveData theData = new EquipJewelSaveData();
                theData.EquipPos = temp.Key.ToString();
                JsonData jewelIdList = new JsonData();
                foreach (var itm in temp.Value)
                {
                    if (itm.Value != null)
                    {
                        jewelIdList[itm.Key.ToString()] = itm.Value.Id;
                    }
                    else
                    {
                        jewelIdList[itm.Key.ToString()] = string.Empty;
                    }
                }
                theData.JewelIDs = jewelIdList.ToJson();
                thisSaveList.Add(theData);
            }
            LocalSaveDataManager.Instance.SaveHeroData("JewelEquiped", thisSaveList);
            Singleton<ServerDataManager>.Instance.SaveJewelEquipedList(thisSaveList);
        }

        /// <summary>
        /// 保存宝石随任务数据
        /// </summary>
        public void SaveJewelTaskData()
        {
            // Both milestone dictionaries are stored under separate local keys but sent to the
            // server in one call.
            LocalSaveDataManager.Instance.SaveHeroData("CommonJewelTaskData", CommonJewelLevelDic);
            LocalSaveDataManager.Instance.SaveHeroData("SuperJewelTaskData", SuperJewelLevelDic);

            Singleton<ServerDataManager>.Instance.SaveJewelLevelData(CommonJewelLevelDic, SuperJewelLevelDic);
        }
        /// <summary>
        /// 读取宝石随任务数据
        /// </summary>
        public void LoadJewelTaskData()
        {
            //加载普通宝石信息
            JsonData commonData = LocalSaveDataManager.Instance.LoadHeroData<JsonData>("CommonJewelTaskData");

            if (commonData != null)
            {
                // Saved flags are laid over the existing dictionary by level. JSON object keys are
                // strings, so each is parsed back to an int. Levels missing from the save keep
                // their current flag, and saved levels outside the seeded range are added.
                foreach (KeyValuePair<string, JsonData> jst in commonData)
                {
                    string k = jst.Key;
                    int id = int.Parse(k);
                    CommonJewelLevelDic[id] = (bool)jst.Value;
                }
            }
            //加载极品宝石信息
            JsonData superData = LocalSaveDataManager.Instance.LoadHeroData<JsonData>("SuperJewelTaskData");

            if (superData != null)
            {
                foreach (KeyValuePair<string, JsonData> jst in superData)
                {
                    string k = jst.Key;
                    int id = int.Parse(k);
                    SuperJewelLevelDic[id] = (bool)jst.Value;
                }
            }
        }

        /// <summary>
        /// 保存宝石背包数据
        /// </summary>
        public void SaveBagJewel()
        {
            LocalSaveDataManager.Instance.SaveHeroData("JewelBag", JewelsBag);
            Singleton<ServerDataManager>.Instance.SaveJewelsBagList(JewelsBag);
        }

        /// <summary>
        /// 加载宝石背包中宝石数据
        /// </summary>
        public void LoadBagJewel()
        {
            // Saved counts overwrite matching ids. Ids absent from the save keep their current
            // count, usually the zero from seeding.
            JsonData data = LocalSaveDataManager.Instance.LoadHeroData<JsonData>("JewelBag");

            if (data != null)
            {
                foreach (KeyValuePair<string, JsonData> jst in data)
                {
                    string k = jst.Key;
                    int id = Int32.Parse(k);
                    JewelsBag[id] = (int)jst.Value;
                }
            }   
        }

        /// <summary>
        /// 加载宝石装备数据
        /// </summary>
        public void LoadEquipedList()
        {
            // Clears sockets and records, rebuilds empty sockets from the items now worn, and then
            // hands each saved jewel to its own EquipJewel for its position and socket. Bag counts
            // are not touched here, unlike this manager's EquipJewel, which calls UseJewel.
            EquipJewelDic.Clear();
            EquipedJewelRecords.Clear();
            List<EquipJewelSaveData> theSaveData = LocalSaveDataManager.Instance.LoadHeroDataList<EquipJewelSaveData>("JewelEquiped");

            GenerateEquipDic(EquipPos.Armour);
            GenerateEquipDic(EquipPos.Boots);
            GenerateEquipDic(EquipPos.Glove);
            GenerateEquipDic(EquipPos.Helmet);
            GenerateEquipDic(EquipPos.Necklace);
            GenerateEquipDic(EquipPos.OHWeapon);
            GenerateEquipDic(EquipPos.Ring);
            GenerateEquipDic(EquipPos.Weapon);

            if (theSaveData != null)
            {
                foreach (var item in theSaveData)
                {
                    // Positions were saved as enum names by SaveEquipedList, so they parse back by
                    // name; an unknown name makes Enum.Parse throw.
                    EquipPos pos = (EquipPos)Enum.Parse(typeof(EquipPos),item.EquipPos);
                    string jewelidlist = item.JewelIDs;
                    JsonData jewelIdList = JsonHelper.Deserialize<JsonData>(jewelidlist);
                    if (jewelIdList != null)
                    {
                        foreach (KeyValuePair<string, JsonData> temp in jewelIdList)
                        {

                            // An empty string marks an empty socket, as written by the save
                            // methods, and is skipped.
                            if (!string.IsNullOrEmpty(temp.Value.ToString()))
                            {
                                int jewelId = int.Parse(temp.Value.ToString());
                                JewelBaseInfo jewel = AllJewelList[jewelId];
                                jewel.EquipJewel(pos, int.Parse(temp.Key.ToString()));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The server payload keeps four JSON strings under heroJewelData: bag counts, common
        /// milestones, super milestones and the equipped layout. Each is parsed from its string
        /// form. The first three are overlaid the same way as the local loaders, and sockets are
        /// rebuilt as LoadEquipedList does. Nothing is saved locally here.
        /// </summary>
        public void LoadEquipFromServer(JsonData data)
        {
            JsonData _heroJewelData = data["heroJewelData"];

            //背包的宝石数据
            JsonData bagJewelData = JsonHelper.Deserialize<JsonData>(_heroJewelData["BagJewelData"].ToString());
            if (bagJewelData != null)
            {
                foreach (KeyValuePair<string, JsonData> jst in bagJewelData)
                {
                    string k = jst.Key;
                    int id = Int32.Parse(k);
                    JewelsBag[id] = (int)jst.Value;
                }
            }
            JsonData commondic = JsonHelper.Deserialize<JsonData>(_heroJewelData["CommonJewelDic"].ToString());
            //加载普通宝石信息
            if (commondic != null)
            {
                foreach (KeyValuePair<string, JsonData> jst in commondic)
                {
                    string k = jst.Key;
                    int id = int.Parse(k);
                    CommonJewelLevelDic[id] = (bool)jst.Value;
                }
            }
            JsonData superdic = JsonHelper.Deserialize<JsonData>(_heroJewelData["SuperJewelDic"].ToString());
            //加载极品宝石信息
            if (superdic != null)
            {
                foreach (KeyValuePair<string, JsonData> jst in superdic)
                {
                    string k = jst.Key;
                    int id = int.Parse(k);
                    SuperJewelLevelDic[id] = (bool)jst.Value;
                }
            }

            EquipJewelDic.Clear();
            EquipedJewelRecords.Clear();
            // The equipped layout arrives as a list in the same shape as EquipJewelSaveData, so
            // the rest repeats the local socket load.
            List<EquipJewelSaveData> theSaveData = JsonHelper.JsonToClasses<EquipJewelSaveData>(_heroJewelData["EquipedJewelData"].ToString());

            GenerateEquipDic(EquipPos.Armour);
            GenerateEquipDic(EquipPos.Boots);
            GenerateEquipDic(EquipPos.Glove);
            GenerateEquipDic(EquipPos.Helmet);
            GenerateEquipDic(EquipPos.Necklace);
            GenerateEquipDic(EquipPos.OHWeapon);
            GenerateEquipDic(EquipPos.Ring);
            GenerateEquipDic(EquipPos.Weapon);

            if (theSaveData != null)
            {
                foreach (var item in theSaveData)
                {
                    EquipPos pos = (EquipPos)Enum.Parse(typeof(EquipPos), item.EquipPos);
                    string jewelidlist = item.JewelIDs;
                    JsonData jewelIdList = JsonHelper.Deserialize<JsonData>(jewelidlist);

                    if (jewelIdList != null)
                    {
                        foreach (KeyValuePair<string, JsonData> temp in jewelIdList)
                        {

                            if (!string.IsNullOrEmpty(temp.Value.ToString()))
                            {
                                int jewelId = int.Parse(temp.Value.ToString());
                                JewelBaseInfo jewel = AllJewelList[jewelId];
                                jewel.EquipJewel(pos, int.Parse(temp.Key.ToString()));
                            }
                        }
                    }
                }
            }
        }
    }
}
