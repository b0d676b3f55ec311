/*
 * Represents an opponent hero rebuilt from server PVP data rather than from local saves. The
 * constructor copies identity and growth from a local HeroInfo template. RefreshPVPData then loads
 * level, genius, attributes, equipment, skills, refine, fashion, artifacts, dungeon progress,
 * pets, guild bonuses and jewels, recomputes final attributes and sets the PVP counters. The
 * overridden getters derive jewel counts, jewel skills and selected skills from that state.
 * UpdateFinalAttribute scales HP and both attacks by the guild bonuses, and RoleType reports the
 * hero as a Monster.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.DataInterface;
using LitJson;
using UnityEngine;

namespace IxdeZo.Data {
public class InvadeHeroInfo : HeroInfo {

    /// <summary>
    /// Null until the first RefreshPVPData, so MyPetList returns null before then.
    /// </summary>
    private List<IPetData> _myPetList ;
    /// <summary>
    /// Holds one entry per equipped jewel, each a clone appended by JewelBaseInfo.EquipJewel(List);
    /// jewels with the same Id stay as separate entries.
    /// </summary>
    private List<JewelBaseInfo> _myJewelList = new List<JewelBaseInfo>();

    public override List<IPetData> MyPetList // 出战PET列表
    {
        get { return _myPetList; }
    }

    /// <summary>
    /// Rebuilt on every read by counting entries per jewel Id; for example, entries with Ids 5, 5
    /// and 9 give {5: 2, 9: 1}.
    /// </summary>
    public override Dictionary<int, int> MyJewelList {
        get {
            Dictionary<int, int> tempD = new Dictionary<int, int>();
            foreach (var item in _myJewelList)     {
                int theId = item.Id;
                if (tempD.ContainsKey(theId)) {
                    tempD[theId]++;
                } else {
                    tempD.Add(theId,1);
                }
            }
            return tempD;

        }
    }

    /// <summary>
    /// Rebuilt on every read with a copy of each Super jewel's skill; jewels of other types add
    /// nothing.
    /// </summary>
    public override List<JewelSkillInfo> MyJewelSkillList {
        get {
            List<JewelSkillInfo> tempL = new List<JewelSkillInfo>();
            foreach (var item in _myJewelList)     {
                if (item.ThisJewelType  ==JewelType.Super) {
                    var theC = item as SuperJewelInfo;
                    tempL.Add(theC.ThisSkill.GetCopy());
                }
            }
            return tempL;
        }
    }

    /// <summary>
    /// Fractional bonuses read from GuildData and applied in UpdateFinalAttribute as multipliers of
    /// 1 + value.
    /// </summary>
    public float GuildDamageValue;
    public float GuildHpValue;


    /// <summary>
    /// Takes only growth, ID, name and type from the template; all player-specific data comes from
    /// RefreshPVPData, which must run before the hero is used.
    /// </summary>
    public InvadeHeroInfo (HeroInfo baseHero) {
        attriGrowth = baseHero.AttriGrowth;
        ID = baseHero.ID;
        HeroName = baseHero.HeroName;
        HeroType = baseHero.HeroType;
        InitClassData();
    }

    /// <summary>
    /// Every keyed section is read without a presence check except Power, which is optional. A
    /// missing key or non-numeric text makes a parse throw partway through, leaving the hero partly
    /// updated.
    /// </summary>
    public void RefreshPVPData (LitJson.JsonData data) {
        HeroUUID = data["HeroUUID"].ToString();
        CurLevel = int.Parse(data["CurLevel"].ToString());
        UserHeroName = data["Name"].ToString();
        HeroType = (HeroType)Enum.Parse(typeof(HeroType),data["HeroType"].ToString());
        upgradeLevel = int.Parse(data["UpgradeLevel"].ToString());
        if (((IDictionary)data).Contains("Power")) {
            TotalPower = int.Parse(data["Power"].ToString());
        }

        GeniusList.Clear();
        GeniusSlotInfo.Clear();
        // Slots 1 through 6 start empty. Each slot entry then fills its slot with the genius whose
        // Id matches its GeniusID, or with null if none matches.
        for (int i = 1; i <= 6; i++) {
            GeniusSlotInfo.Add(i,null);
        }
        JsonData genDatas = data["GeniusData"];
        List<GeniusSaveData> geniusData =
            ServerDataHelper.LoadServerDataList<GeniusSaveData>(genDatas, "GeniusData");
        if (geniusData != null && geniusData.Count > 0) {
            geniusData.ForEach(geSaveData => {
                GeniusList.Add(new GeniusInfo(geSaveData));
            });
        }

        List<GeniusSlotSaveData> geSlotData = ServerDataHelper
            .LoadServerDataList<GeniusSlotSaveData>(genDatas, "GeniusSlotData");
        if (geSlotData != null && geSlotData.Count > 0) {
            foreach (GeniusSlotSaveData item in geSlotData) {
                // SlotID 0 marks an entry without a slot and is skipped; any other SlotID is
                // written through the indexer, which adds the key if it is not 1 to 6.
                if (item.SlotID != 0) {
                    GeniusSlotInfo[item.SlotID] = GeniusList.Find(t => t.Id == item.GeniusID);
                }
            }

        }

        JsonData attriData = data["AttriData"];
        userBaseFLAttribute.Strength = float.Parse(attriData["Strength"].ToString());
        userBaseFLAttribute.Spirit = float.Parse(attriData["Spirit"].ToString());
        userBaseFLAttribute.Intelligence =
            float.Parse(attriData["Intelligence"].ToString());
        userBaseFLAttribute.Agility = float.Parse(attriData["Agility"].ToString());
        userBaseFLAttribute.Stamina = float.Parse(attriData["Stamina"].ToString());
        userBaseFLAttribute.Luck = float.Parse(attriData["Luck"].ToString());
        // Equipment is written by position over whatever EquipedList already holds; positions
        // absent from the data keep their earlier entries.
        List<EquipSaveData> equipData = ServerDataHelper.LoadServerDataList<EquipSaveData>(data, "EquipData");
        if (equipData != null && equipData.Count > 0) {
            foreach (var equip in equipData) {
                var info = new EquipInfo(equip, this);
                EquipedList[info.EquipPosition] = info;
            }
        }

        SkillList.Clear();

        JsonData skillDatas = data["SkillData"];
        List<SkillSaveData> skillData = ServerDataHelper.LoadServerDataList<SkillSaveData>(skillDatas, "SkillData");
        List<SkillSlotSaveData> skillSlotData = ServerDataHelper.LoadServerDataList<SkillSlotSaveData>(skillDatas, "SkillSlotData");
        LoadSkillData(skillData,skillSlotData); 

        PosRefineData.Clear();
        JsonData refineData = data["RefineData"];
        // Forcing the node to array type lets Count and indexing treat it as an array.
        refineData.SetJsonType(JsonType.Array);
        for (int i = 0; i < refineData.Count; i++) {
            JsonData itemData = refineData[i];
            RefineAttriSaveData theData = new RefineAttriSaveData();
            theData.Position = itemData["Position"].ToString();
            theData.CurrentLevel = int.Parse(itemData["CurrentLevel"].ToString());
            theData.CurrentRank = int.Parse(itemData["CurrentRank"].ToString());
            EquipPos pos = (EquipPos)Enum.Parse(typeof(EquipPos) , theData.Position);
            // Position text must name an EquipPos, and a position repeated in the data makes Add
            // throw.
            PosRefineData.Add(pos,new RefineInfo(theData));
        }

        List<FashionSaveData> fashionsData = ServerDataHelper.LoadServerDataList<FashionSaveData>(data, "FashionData");
        LoadFashionData(null, fashionsData);
        
        // 加载神器数据
        ArtifactList.Clear();
        JsonData artifactData = data["ArtifactData"];
        ArtifactList.Clear();
        artifactData.SetJsonType(JsonType.Array);
        for (int i = 0; i < artifactData.Count; i++) {
            JsonData item = artifactData[i];
            ArtifactInfo theI = new ArtifactInfo(new ArtifactSaveData() {
                Id = int.Parse(item["ArtifactId"].ToString()) ,
                Level = int.Parse(item["ArtifactLevel"].ToString()),
                IsActivateAttri1 = bool.Parse(item["IsActivateAttri1"].ToString()),
                IsActivateAttri2 = bool.Parse(item["IsActivateAttri2"].ToString()),
                IsActivateAttri3 = bool.Parse(item["IsActivateAttri3"].ToString()),
                IsActivateAttri4 = bool.Parse(item["IsActivateAttri4"].ToString()),
            });
            theI.SetOwner(this);
            ArtifactList.Add(theI);
        }
        // 加载关卡信息
        DungeonPassList.Clear();
        // Every known dungeon starts at pass id 1, and each server entry overwrites its own
        // dungeon.
        foreach (var key in Singleton<DungeonManager>.Instance.AllDungeonList.Keys) {
            DungeonPassList.Add(key , 1);
        }

        JsonData dungeonData = data["HeroDungeonData"];
        dungeonData.SetJsonType(JsonType.Array);
        for (int i = 0; i < dungeonData.Count; i++) {
            JsonData itemData = dungeonData[i];
            int dunId = int.Parse(itemData["DungeonId"].ToString());
            int passId = int.Parse(itemData["PassStageId"].ToString());
            DungeonPassList[dunId] = passId ;
        }
        JsonData petData = data["HeroPetSlotData"];
        if (_myPetList == null) {
            _myPetList = new List<IPetData>();
        }
        var tempList = new List<PetInfo>();
        List<PetSaveData> theD = JsonHelper.JsonToClasses<PetSaveData>(petData.ToString());
        _myPetList.Clear();
        // A fresh PetInfo is built for every pet in LocalData. Each saved pet is then matched by
        // PetId and resolved into that entry, so each saved PetId must exist in AllPetData.
        MonoSingleton<LocalData>.Instance.AllPetData.ForEach(t => {
            tempList.Add(new PetInfo(t));
        });
        foreach (PetSaveData item in theD) {
            var theTemp = tempList.Find(t => t.PetID == item.PetId);
            theTemp.ResolveData(item);
            _myPetList.Add(theTemp);
        }
        
        // Guild bonuses are stored before UpdateFinalAttribute runs at the end of this method,
        // which multiplies by them.
        JsonData guildData = data["GuildData"];
        GuildHpValue = float.Parse(guildData["HPbonusValue"].ToString());
        GuildDamageValue = float.Parse(guildData["DMGbonusValue"].ToString());

        // 加载当前装备宝石数据
        JsonData usingJewelData = data["JewelData"];
        List<EquipJewelSaveData> theUsedList = JsonHelper.JsonToClasses<EquipJewelSaveData>(usingJewelData.ToString());
        // When the jewel data parses to null, the previous jewel list is kept; otherwise the list
        // is rebuilt from scratch.
        if (theUsedList != null) {
            _myJewelList.Clear();
            foreach (var equipJewelSaveData in theUsedList) {
                EquipPos pos = (EquipPos)Enum.Parse(typeof(EquipPos), equipJewelSaveData.EquipPos);
                string theIds = equipJewelSaveData.JewelIDs;
                JsonData jsonData = JsonHelper.Deserialize<JsonData>(theIds);
                if (jsonData != null) {
                    // JewelIDs is itself a JSON object whose values are jewel ids. Empty values
                    // are skipped, and each id is looked up in JewelManager.AllJewelList and
                    // cloned into _myJewelList.
                    foreach (KeyValuePair<string, JsonData> item in jsonData) {
                        if (!string.IsNullOrEmpty(item.Value.ToString())) {
                            int theId = int.Parse(item.Value.ToString());
                            JewelBaseInfo oneJewel = Singleton<JewelManager>.Instance.AllJewelList[theId];
                            oneJewel.EquipJewel(_myJewelList);
                        }
                    }
                }
            }
        }

        // 刷新属性信息
        UpdateFinalAttribute();
        this.BonusScore = int.Parse(data["BonusScore"].ToString());
        this.WinCount = int.Parse(data["WinCount"].ToString());
        this.LoseCount = int.Parse(data["LoseCount"].ToString());
    }



    /// <summary>
    /// After UpdateUniversalData, the guild factors scale the result. For example, HP 1000 with
    /// GuildHpValue 0.1 becomes 1100, and both attacks are scaled by GuildDamageValue the same way.
    /// </summary>
    public override void UpdateFinalAttribute()  {
        UpdateUniversalData();
        finalAttribute.HP *= (1f + GuildHpValue);
        finalAttribute.PhyAttack *= (1f + GuildDamageValue);
        finalAttribute.MagAttack *= (1f + GuildDamageValue);
    }

    /// <summary>
    /// Prefixes the enum name, so a HeroType named X gives PVPEnemy_X.
    /// </summary>
    public override string RoleName {
        get { return "PVPEnemy_" + HeroType; }
    }

    public override RoleTypeEnum RoleType {
        get { return RoleTypeEnum.Monster; }
    }

    /// <summary>
    /// Filled from the selected SkillList entries on a read that finds the cache empty; later reads
    /// return the cached list even if the selection changes.
    /// </summary>
    public override List<ISkillData> MySkillList {
        get {
            if (_mySkillList.Count == 0) {
                _mySkillList.Clear();
                List<SkillInfo> theL = SkillList.FindAll(t => t.IsSelect);
                theL.ForEach(
                    SInfo => { _mySkillList.Add((ISkillData) SInfo); }
                );
            }
            return _mySkillList;
        }
    }

    /// <summary>
    /// Raw value from the server. UpgradeLevel halves it, rounding up: 5 gives 2 + 1 = 3, 4 gives
    /// 2, and 0 gives 0.
    /// </summary>
    protected int upgradeLevel;
    public override int UpgradeLevel {  
        get {
            return  upgradeLevel / 2 + upgradeLevel % 2;
        }
    }
}
}
