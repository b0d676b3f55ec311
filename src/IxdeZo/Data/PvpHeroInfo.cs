/*
 * Represents an opponent hero for PvP: it is built from a template hero and then filled from a
 * server JSON snapshot. The constructor copies identity and attribute growth from the base hero.
 * RefreshPVPData then overwrites level, name and type and rebuilds genius, equipment, skill,
 * refine, fashion, artifact, dungeon, pet, guild and jewel data before recomputing final
 * attributes. The overridden getters report the hero as a monster role and derive selected skills,
 * jewel counts and super-jewel skills from the loaded lists.
 */
using System.Collections.Generic;
using IxdeZo.DataInterface;
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

namespace IxdeZo.Data
{
    public class PvpHeroInfo : HeroInfo
    {
        /// <summary>
        /// May hold the same jewel id more than once, and MyJewelList counts those repeats.
        /// </summary>
        private List<JewelBaseInfo> _myJewelList = new List<JewelBaseInfo>();
        /// <summary>
        /// Stays null until RefreshPVPData runs, so MyPetList returns null before the first
        /// refresh.
        /// </summary>
        private List<IPetData> _myPetList;
        
        /// <summary>
        /// Raw upgrade level from the server; the UpgradeLevel getter halves it, rounding up.
        /// </summary>
        protected int upgradeLevel;
        /// <summary>
        /// Fractional bonuses, e.g. 0.1 for +10%, that UpdateFinalAttribute multiplies into final
        /// attack and HP.
        /// </summary>
        public float GuildDamageValue;
        public float GuildHpValue;

        public PvpHeroInfo(HeroInfo baseHero)
        {
            attriGrowth = baseHero.AttriGrowth;
            ID = baseHero.ID;
            HeroName = baseHero.HeroName;
            HeroType = baseHero.HeroType;
            InitClassData();
        }

        public override string RoleName
        {
            // Enum name with a fixed prefix, e.g. PVPEnemy_ followed by the HeroType name.
            get { return "PVPEnemy_" + HeroType; }
        }
        public override RoleTypeEnum RoleType
        {
            get { return RoleTypeEnum.Monster; }
        }
        public override List<ISkillData> MySkillList
        {
            get
            {
                // The same list is cleared and refilled on every read, so a reference kept from an
                // earlier read changes as well.
                _mySkillList.Clear();
                SkillList.FindAll(t => t.IsSelect).ForEach(SInfo => _mySkillList.Add(SInfo));
                return _mySkillList;
            }
        }
        public override List<IPetData> MyPetList { get { return _myPetList; } }

        public override Dictionary<int, int> MyJewelList
        {
            get
            {
                // A new id-to-count map is built on each read; e.g. jewels with ids [5, 5, 7] give
                // {5: 2, 7: 1}.
                Dictionary<int, int> jewelDict = new Dictionary<int, int>();
                foreach (JewelBaseInfo jewelInfo in _myJewelList)
                {
                    if (jewelDict.ContainsKey(jewelInfo.Id))
                    {
                        jewelDict[jewelInfo.Id]++;
                    }
                    else
                    {
                        jewelDict.Add(jewelInfo.Id, 1);
                    }
                }
                return jewelDict;
            }
        }
        public override List<JewelSkillInfo> MyJewelSkillList
        {
            get
            {
                List<JewelSkillInfo> retList = new List<JewelSkillInfo>();
                foreach (JewelBaseInfo jewel in _myJewelList)
                {
                    // Only super jewels carry a skill, and this takes a GetCopy of each one's
                    // skill.
                    if (jewel.ThisJewelType == JewelType.Super)
                        retList.Add(((SuperJewelInfo)jewel).ThisSkill.GetCopy());
                }
                return retList;
            }
        }
        /// <summary>
        /// Rounds half the raw level up: raw 5 gives 2 + 1 = 3, and raw 4 gives 2 + 0 = 2.
        /// </summary>
        public override int UpgradeLevel { get { return upgradeLevel / 2 + upgradeLevel % 2; } }
        public int CurRankLevel { get; private set; }

        /// <summary>
        /// Each value is parsed in turn, so a value that fails to parse throws and leaves the hero
        /// partly refreshed.
        /// </summary>
        public void RefreshPVPData(JsonData data)
        {
            CurRankLevel = Int32.Parse(data["CurRankLevel"].ToString());

            HeroUUID = data["HeroUUID"].ToString();
            CurLevel = Int32.Parse(data["CurLevel"].ToString());
            UserHeroName = data["Name"].ToString();
            HeroType = (HeroType) Enum.Parse(typeof (HeroType), data["HeroType"].ToString());
            upgradeLevel = Int32.Parse(data["UpgradeLevel"].ToString());
            // Slots 1 to 6 are reset to null before the slot data fills them, so any slot the
            // server does not name stays empty.
            GeniusList.Clear();
            GeniusSlotInfo.Clear();
            for (int i = 1; i <= 6; i++)
                GeniusSlotInfo.Add(i, null);
            JsonData geData = data["GeniusData"];

            List<GeniusSaveData> geRawData =
                ServerDataHelper.LoadServerDataList<GeniusSaveData>(geData, "GeniusData");
            if (geRawData != null && geRawData.Count > 0)
            {
                geRawData.ForEach(geSaveData => GeniusList.Add(new GeniusInfo(geSaveData)));
            }

            var geSlotRawData =
                ServerDataHelper.LoadServerDataList<GeniusSlotSaveData>(geData, "GeniusSlotData");
            if (geSlotRawData != null && geSlotRawData.Count > 0)
            {
                foreach (var item in geSlotRawData)
                {
                    // Slot id 0 is skipped; every other id is used as a key into the six slots.
                    if (item.SlotID == 0)
                        continue;
                    GeniusSlotInfo[item.SlotID] = GeniusList.Find(t => t.Id == item.GeniusID);
                }
            }

            JsonData attri = data["AttriData"];
            userBaseFLAttribute.Strength = float.Parse(attri["Strength"].ToString());
            userBaseFLAttribute.Spirit = float.Parse(attri["Spirit"].ToString());
            userBaseFLAttribute.Intelligence = float.Parse(attri["Intelligence"].ToString());
            userBaseFLAttribute.Agility = float.Parse(attri["Agility"].ToString());
            userBaseFLAttribute.Stamina = float.Parse(attri["Stamina"].ToString());
            userBaseFLAttribute.Luck = float.Parse(attri["Luck"].ToString());

            List<EquipSaveData> geEquipRawData =
                ServerDataHelper.LoadServerDataList<EquipSaveData>(data, "EquipData");
            if (geEquipRawData != null && geEquipRawData.Count > 0)
            {
                // Each piece replaces whatever sits at its position, and positions missing from
                // the data keep their previous equipment.
                foreach (EquipSaveData item in geEquipRawData)
                {
                    EquipInfo equitTemp = new EquipInfo(item, this);
                    EquipedList[equitTemp.EquipPosition] = equitTemp;
                }
            }

            SkillList.Clear();
            JsonData jsSkill = data["SkillData"];

            var skillRaw =
                ServerDataHelper.LoadServerDataList<SkillSaveData>(jsSkill, "SkillData");
            var skillSlotRaw =
                ServerDataHelper.LoadServerDataList<SkillSlotSaveData>(jsSkill, "SkillSlotData");
            LoadSkillData(skillRaw, skillSlotRaw);

            PosRefineData.Clear();
            JsonData jsRefine = data["RefineData"];
            // LitJson's SetJsonType turns a value that is not already an array into an empty
            // array, so a missing or odd value reads as zero entries.
            jsRefine.SetJsonType(JsonType.Array);
            for (int i = 0; i < jsRefine.Count; i++)
            {
                JsonData jsRefineBlock = jsRefine[i];
                RefineAttriSaveData refineAttriData = new RefineAttriSaveData();
                refineAttriData.Position = jsRefineBlock["Position"].ToString();
                refineAttriData.CurrentLevel = int.Parse(jsRefineBlock["CurrentLevel"].ToString());
                refineAttriData.CurrentRank = int.Parse(jsRefineBlock["CurrentRank"].ToString());
                // The position string must match an EquipPos name, and Add throws if two blocks
                // name the same position.
                EquipPos pos = (EquipPos) Enum.Parse(typeof (EquipPos), refineAttriData.Position);
                PosRefineData.Add(pos, new RefineInfo(refineAttriData));
            }

            #region 时装
            var suitRaw = 
                ServerDataHelper.LoadServerDataList<FashionSaveData>(data, "FashionData");
            LoadFashionData(null, suitRaw);
            #endregion

            JsonData jsArtifact = data["ArtifactData"];
            ArtifactList.Clear();
            jsArtifact.SetJsonType(JsonType.Array);
            for (int i = 0; i < jsArtifact.Count; i++)
            {
                JsonData jsData = jsArtifact[i];
                var artifact = new ArtifactInfo(new ArtifactSaveData()
                {
                    Id = Int32.Parse(jsData["ArtifactId"].ToString()), 
                    Level = Int32.Parse(jsData["ArtifactLevel"].ToString()),
                    IsActivateAttri1 = Boolean.Parse(jsData["IsActivateAttri1"].ToString()),
                    IsActivateAttri2 = Boolean.Parse(jsData["IsActivateAttri2"].ToString()),
                    IsActivateAttri3 = Boolean.Parse(jsData["IsActivateAttri3"].ToString()),
                    IsActivateAttri4 = Boolean.Parse(jsData["IsActivateAttri4"].ToString())
                });
                artifact.SetOwner(this);
                ArtifactList.Add(artifact);
            }

            DungeonPassList.Clear();
            
            // Every known dungeon starts at stage 1; server entries then overwrite the ones they
            // name, and the indexer adds any id the manager does not list.
            foreach (int dungeonId in Singleton<DungeonManager>.Instance.AllDungeonList.Keys)
            {
                DungeonPassList.Add(dungeonId, 1);
            }
            JsonData jsDungeon = data["HeroDungeonData"];
            jsDungeon.SetJsonType(JsonType.Array);
            for (int i = 0; i < jsDungeon.Count; i++)
            {
                JsonData jsData = jsDungeon[i];
                int dungeonId = Int32.Parse(jsData["DungeonId"].ToString());
                int passStageId = Int32.Parse(jsData["PassStageId"].ToString());
                DungeonPassList[dungeonId] = passStageId;
            }

            //宠物
            JsonData jsPets = data["HeroPetSlotData"];
            if (_myPetList == null)
                _myPetList = new List<IPetData>();
            List<PetInfo> tempList = new List<PetInfo>();
            // Fresh PetInfo objects are built from the local pet table, and each saved PetId is
            // expected to match one of them before its save data is applied.
            List<PetSaveData> petsData = JsonHelper.JsonToClasses<PetSaveData>(jsPets.ToString());
            _myPetList.Clear();
            LocalData.Instance.AllPetData.ForEach(t => tempList.Add(new PetInfo(t)));
            foreach (PetSaveData item in petsData)
            {
                PetInfo temp = tempList.Find(t => t.PetID == item.PetId);
                temp.ResolveData(item);
                _myPetList.Add(temp);
            }

            //公会科技
            JsonData jsGuild = data["GuildData"];
            // Stored as fractions and applied later, in UpdateFinalAttribute.
            GuildHpValue = float.Parse(jsGuild["HPbonusValue"].ToString());
            GuildDamageValue = float.Parse(jsGuild["DMGbonusValue"].ToString());
            
            //宝石
            JsonData deserializeString = data["JewelData"];
            List<EquipJewelSaveData> jewelEquipedData = JsonHelper.JsonToClasses<EquipJewelSaveData>(deserializeString.ToString());
            // If parsing yields null, the previous jewel list is kept.
            if (jewelEquipedData != null)
            {
                _myJewelList.Clear();
                foreach (var item in jewelEquipedData)
                {
                    EquipPos pos = (EquipPos) Enum.Parse(typeof(EquipPos), item.EquipPos);
                    string jewelsJson = item.JewelIDs;

                    // JewelIDs holds a JSON object whose values are jewel ids; empty values are
                    // skipped.
                    JsonData jewelDats = JsonHelper.Deserialize<JsonData>(jewelsJson);
                    if (jewelDats != null)
                    {
                        foreach (System.Collections.Generic.KeyValuePair<string, JsonData> keyValuePair in jewelDats)
                        {
                            if (!string.IsNullOrEmpty(keyValuePair.Value.ToString()))
                            {
                                int jewelId = Int32.Parse(keyValuePair.Value.ToString());
                                // The jewel is looked up in the manager's full table, and
                                // EquipJewel is handed this hero's list.
                                JewelBaseInfo jewelInfo = Singleton<JewelManager>.Instance.AllJewelList[jewelId];
                                jewelInfo.EquipJewel(_myJewelList);
                            }
                        }
                    }

                }
            }
            

            // Runs last so the guild bonuses and every list loaded above feed into the final
            // attributes.
            UpdateFinalAttribute();
        }
        
        /// <summary>
        /// Computes the shared attributes first, then scales HP by the guild HP bonus and both
        /// attack types by the damage bonus; e.g. PhyAttack 200 with a bonus of 0.25 becomes 250.
        /// </summary>
        public override void UpdateFinalAttribute()
        {
            UpdateUniversalData();
            finalAttribute.HP = finalAttribute.HP * (1.0f + GuildHpValue);
            finalAttribute.PhyAttack = finalAttribute.PhyAttack * (1.0f + GuildDamageValue);
            finalAttribute.MagAttack = finalAttribute.MagAttack * (1.0f + GuildDamageValue);
        }
            
        /// <summary>
        /// Rebuilds SkillList from save data, then points each named slot in SkillSlotInfo at the
        /// skill with the matching id; slots that are not named keep their old contents.
        /// </summary>
        public void LoadSkillData(List<SkillSaveData> skillSaveDataList, List<SkillSlotSaveData> ssDataList)
        {
            SkillList.Clear();
            if (skillSaveDataList != null && skillSaveDataList.Count > 0)
            {
                foreach (SkillSaveData skillSaveData in skillSaveDataList)
                {
                    // This constructor clones the template from SkillManager and applies the saved
                    // level and selection.
                    SkillInfo skill = new SkillInfo(skillSaveData);
                    SkillList.Add(skill);
                }
            }
            if (ssDataList != null && ssDataList.Count > 0)
            {
                foreach (var ssData in ssDataList)
                {
                    SkillSlotInfo[ssData.SlotID] = SkillList.Find(s => s.Id == ssData.SkillID);
                }
            }
        }
    }
}
