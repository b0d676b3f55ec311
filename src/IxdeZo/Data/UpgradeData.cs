/*
 * Holds the data types for teammate heroes, secret stage progress and upgrade configuration.
 * TeamPlayerInfo is built from a base HeroInfo, and RefreshTeamData then fills it from one server
 * JsonData object: genius slots, base attributes, equipment, skills, refine data, fashion,
 * artifacts, dungeon progress, pets, guild bonuses and jewels. That method ends with
 * UpdateFinalAttribute, which adds the guild multipliers. TeamSecretInfo takes its fixed values
 * from a TeamStageData config and saves or restores its progress through SecretSaveData. The other
 * classes are plain records for upgrade, reborn exchange and reward label settings, and
 * HeroTypeRewadLabel turns one such record into typed values.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.DataInterface;
using LitJson;
using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
	/// <summary>
	/// 队友数据，包含非随机发送的属性
	/// </summary>
	public class TeamPlayerInfo : HeroInfo
	{
		/// <summary>
		/// Copies only the shared hero definition from baseHero. Per-player values such as level,
		/// likability, equipment and pets stay at their defaults until RefreshTeamData runs.
		/// </summary>
		public TeamPlayerInfo(HeroInfo baseHero)
		{
			this.attriGrowth = baseHero.AttriGrowth;
			this.ID = baseHero.ID;
			this.HeroName = baseHero.HeroName;
			this.HeroType = baseHero.HeroType;
			this.InitClassData();
		}

		public override string RoleName
		{
			get
			{
				// The enum's integer value is used, not its name, so a HeroType whose value is 3
				// gives "Hero_3".
				return "Hero_" + ((int)this.HeroType).ToString();
			}
		}

		public override RoleTypeEnum RoleType
		{
			get
			{
				return RoleTypeEnum.Hero;
			}
		}

		public override List<ISkillData> MySkillList
		{
			get
			{
				// The selected-skill list is built only while it is empty. It is emptied whenever
				// skills are reloaded, so the next read rebuilds it. If no skill is
				// selected, it is rebuilt on every read.
				if (this._mySkillList.Count == 0)
				{
					this._mySkillList.Clear();
					this.SkillList.FindAll((t) => { return t.IsSelect; }).ForEach(delegate (SkillInfo SInfo)
					{
						this._mySkillList.Add(SInfo);
					});
				}
				return this._mySkillList;
			}
		}

		public override int UpgradeLevel
		{
			get
			{
				// Halves the stored level and rounds up. Stored 5 gives 2 + 1 = 3, stored 4 gives
				// 2, and stored 0 gives 0.
				return this.upgradeLevel / 2 + this.upgradeLevel % 2;
			}
		}

		public int Likability { get; private set; }

		public int CurRankLevel { get; private set; }

		public override FLAttribute FinalFLAttribute
		{
			get
			{
				// The likability factor is taken from LikabilityHelper and applied in this getter
				// on every read.
				return this.finalFLAttribute * LikabilityHelper.LikabilityToPro(this.Likability);
			}
		}

		public override List<IPetData> MyPetList
		{
			get
			{
				// Can be null until RefreshTeamData runs, because the field has no initializer and
				// only that method creates the list.
				return this._myPetList;
			}
		}

		public override Dictionary<int, int> MyJewelList
		{
			get
			{
				// Builds a new count of equipped jewels per Id on every read. Jewels with ids 7, 7
				// and 9 give {7: 2, 9: 1}, and an empty jewel list gives an empty dictionary.
				Dictionary<int, int> dictionary = new Dictionary<int, int>();
				foreach (JewelBaseInfo jewelBaseInfo in this._myJewelList)
				{
					if (dictionary.ContainsKey(jewelBaseInfo.Id))
					{
						dictionary[jewelBaseInfo.Id]++;
					}
					else
					{
						dictionary.Add(jewelBaseInfo.Id, 1);
					}
				}
				return dictionary;
			}
		}

		public override List<JewelSkillInfo> MyJewelSkillList
		{
			get
			{
				// Only Super jewels add an entry. Each entry is the result of GetCopy on the
				// jewel's skill, not the skill object the jewel holds.
				List<JewelSkillInfo> list = new List<JewelSkillInfo>();
				foreach (JewelBaseInfo jewelBaseInfo in this._myJewelList)
				{
					if (jewelBaseInfo.ThisJewelType == JewelType.Super)
					{
						list.Add(((SuperJewelInfo)jewelBaseInfo).ThisSkill.GetCopy());
					}
				}
				return list;
			}
		}

		/// <summary>
		/// Parses the server snapshot of a teammate. int.Parse, float.Parse, bool.Parse and
		/// Enum.Parse throw on malformed values. UpdateFinalAttribute runs last so that it sees
		/// every loaded piece.
		/// </summary>
		public void RefreshTeamData(JsonData data)
		{
			this.HeroUUID = data["HeroUUID"].ToString();
			this.CurLevel = int.Parse(data["CurLevel"].ToString());
			this.Likability = int.Parse(data["Likability"].ToString());
			this.UserHeroName = data["Name"].ToString();
			this.upgradeLevel = int.Parse(data["UpgradeLevel"].ToString());
			this.HeroType = (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
			this.GeniusList.Clear();
			this.GeniusSlotInfo.Clear();
			// Presets slots 1 to 6 to null, so all six keys exist even when the server sends no
			// slot data.
			for (int i = 1; i <= 6; i++)
			{
				this.GeniusSlotInfo.Add(i, null);
			}
			JsonData geniusData = data["GeniusData"];
			List<GeniusSaveData> geSaveDataList = ServerDataHelper.LoadServerDataList<GeniusSaveData>(geniusData, "GeniusData");
			if (geSaveDataList != null && geSaveDataList.Count > 0)
			{
				geSaveDataList.ForEach(delegate (GeniusSaveData geSaveData)
				{
					this.GeniusList.Add(new GeniusInfo(geSaveData));
				});
			}
			List<GeniusSlotSaveData> gsDataList = ServerDataHelper.LoadServerDataList<GeniusSlotSaveData>(geniusData, "GeniusSlotData");
			if (gsDataList != null && gsDataList.Count > 0)
			{
				// When slot data exists, the six presets are dropped and only the listed slots are
				// set. A GeniusID that matches no loaded genius maps its slot to null, and a
				// repeated SlotID makes Dictionary.Add throw.
				this.GeniusSlotInfo.Clear();
				foreach (GeniusSlotSaveData item in gsDataList)
				{
					this.GeniusSlotInfo.Add(item.SlotID, this.GeniusList.Find((GeniusInfo t) => t.Id == item.GeniusID));
				}
			}
			JsonData attriData = data["AttriData"];
			this.userBaseFLAttribute.Strength = float.Parse(attriData["Strength"].ToString());
			this.userBaseFLAttribute.Spirit = float.Parse(attriData["Spirit"].ToString());
			this.userBaseFLAttribute.Intelligence = float.Parse(attriData["Intelligence"].ToString());
			this.userBaseFLAttribute.Agility = float.Parse(attriData["Agility"].ToString());
			this.userBaseFLAttribute.Stamina = float.Parse(attriData["Stamina"].ToString());
			this.userBaseFLAttribute.Luck = float.Parse(attriData["Luck"].ToString());
			List<EquipSaveData> equipSaveDataList = ServerDataHelper.LoadServerDataList<EquipSaveData>(data, "EquipData");
			if (equipSaveDataList != null && equipSaveDataList.Count > 0)
			{
				// EquipedList is not cleared first. Each item overwrites its own position, and
				// positions missing from the data keep their earlier entries.
				foreach (EquipSaveData equipSaveData in equipSaveDataList)
				{
					EquipInfo equipInfo = new EquipInfo(equipSaveData, this);
					this.EquipedList[equipInfo.EquipPosition] = equipInfo;
				}
			}
			this.SkillList.Clear();
			JsonData skillData = data["SkillData"];
			List<SkillSaveData> skillSaveDataList = ServerDataHelper.LoadServerDataList<SkillSaveData>(skillData, "SkillData");
			List<SkillSlotSaveData> ssDataList = ServerDataHelper.LoadServerDataList<SkillSlotSaveData>(skillData, "SkillSlotData");
			this.LoadSkillData(skillSaveDataList, ssDataList);
			this.PosRefineData.Clear();
			JsonData posRefineDataList = data["RefineData"];
			// Forces the node to array type so that Count and the index reads below treat it as a
			// list.
			posRefineDataList.SetJsonType(JsonType.Array);
			for (int j = 0; j < posRefineDataList.Count; j++)
			{
				JsonData posRefineData = posRefineDataList[j];
				RefineAttriSaveData refineAttriSaveData = new RefineAttriSaveData();
				refineAttriSaveData.Position = posRefineData["Position"].ToString();
				refineAttriSaveData.CurrentLevel = int.Parse(posRefineData["CurrentLevel"].ToString());
				refineAttriSaveData.CurrentRank = int.Parse(posRefineData["CurrentRank"].ToString());
				// The saved Position string must name an EquipPos member. A position that appears
				// twice makes PosRefineData.Add throw.
				EquipPos key = (EquipPos)Enum.Parse(typeof(EquipPos), refineAttriSaveData.Position);
				this.PosRefineData.Add(key, new RefineInfo(refineAttriSaveData));
			}
			List<FashionSaveData> userFashionAllData = ServerDataHelper.LoadServerDataList<FashionSaveData>(data, "FashionData");
			this.LoadFashionData(null, userFashionAllData);
			this.ArtifactList.Clear();
			JsonData artifactData = data["ArtifactData"];
			artifactData.SetJsonType(JsonType.Array);
			for (int k = 0; k < artifactData.Count; k++)
			{
				JsonData artiData = artifactData[k];
				ArtifactInfo artifactInfo = new ArtifactInfo(new ArtifactSaveData
				{
					Id = int.Parse(artiData["ArtifactId"].ToString()),
					Level = int.Parse(artiData["ArtifactLevel"].ToString()),
					IsActivateAttri1 = bool.Parse(artiData["IsActivateAttri1"].ToString()),
					IsActivateAttri2 = bool.Parse(artiData["IsActivateAttri2"].ToString()),
					IsActivateAttri3 = bool.Parse(artiData["IsActivateAttri3"].ToString()),
					IsActivateAttri4 = bool.Parse(artiData["IsActivateAttri4"].ToString())
				});
				// Links each artifact to this hero before it is stored.
				artifactInfo.SetOwner(this);
				this.ArtifactList.Add(artifactInfo);
			}
			this.DungeonPassList.Clear();
			// Every dungeon known to DungeonManager starts at 1. Server entries then overwrite
			// their own ids, and the indexer adds any id that is not already present.
			foreach (int dungeonId in Singleton<DungeonManager>.Instance.AllDungeonList.Keys)
			{
				this.DungeonPassList.Add(dungeonId, 1);
			}
			JsonData dungeonData = data["HeroDungeonData"];
			dungeonData.SetJsonType(JsonType.Array);
			for (int l = 0; l < dungeonData.Count; l++)
			{
				JsonData duData = dungeonData[l];
				int dungeonId = int.Parse(duData["DungeonId"].ToString());
				int value = int.Parse(duData["PassStageId"].ToString());
				this.DungeonPassList[dungeonId] = value;
			}
			JsonData petSlotData = data["HeroPetSlotData"];
			if (this._myPetList == null)
			{
				this._myPetList = new List<IPetData>();
			}
			List<PetInfo> tempList = new List<PetInfo>();
			List<PetSaveData> petSaveDataList = JsonHelper.JsonToClasses<PetSaveData>(petSlotData.ToString());
			this._myPetList.Clear();
			// A new PetInfo is built for every pet definition in LocalData on each refresh, so the
			// objects added here belong to this hero alone.
			MonoSingleton<LocalData>.Instance.AllPetData.ForEach(delegate (PetData t)
			{
				tempList.Add(new PetInfo(t));
			});
			foreach (PetSaveData petSaveData in petSaveDataList)
			{
				PetInfo petInfo = tempList.Find((PetInfo t) => t.PetID == petSaveData.PetId);
				petInfo.ResolveData(petSaveData);
				this._myPetList.Add(petInfo);
			}
			JsonData guildData = data["GuildData"];
			// Both bonuses are fractions that UpdateFinalAttribute adds to 1, so a value of 0.1
			// gives a 1.1x multiplier.
			this.GuildHpValue = float.Parse(guildData["HPbonusValue"].ToString());
			this.GuildDamageValue = float.Parse(guildData["DMGbonusValue"].ToString());
			JsonData jewelData = data["JewelData"];
			List<EquipJewelSaveData> jewelSaveDataList = JsonHelper.JsonToClasses<EquipJewelSaveData>(jewelData.ToString());
			// The jewel list is cleared only when parsing returns a list. Otherwise the jewels
			// from the previous refresh stay in place.
			if (jewelSaveDataList != null)
			{
				this._myJewelList.Clear();
				foreach (EquipJewelSaveData equipJewelSaveData in jewelSaveDataList)
				{
					EquipPos pos = (EquipPos)Enum.Parse(typeof(EquipPos), equipJewelSaveData.EquipPos);
					string jewelIDs = equipJewelSaveData.JewelIDs;
					// JewelIDs is itself a JSON string. It is parsed again and walked as key/value
					// pairs, and empty values are skipped.
					JsonData jewelIdData = JsonHelper.Deserialize<JsonData>(jewelIDs);
					if (jewelIdData != null)
					{
						foreach (KeyValuePair<string, JsonData> keyValuePair in (System.Collections.IEnumerable)jewelIdData)
						{
							if (!string.IsNullOrEmpty(keyValuePair.Value.ToString()))
							{
								int id = int.Parse(keyValuePair.Value.ToString());
								JewelBaseInfo jewelBaseInfo = Singleton<JewelManager>.Instance.AllJewelList[id];
								// This is the only place in the class that passes _myJewelList
								// anywhere. MyJewelList and MyJewelSkillList read whatever that
								// list holds.
								jewelBaseInfo.EquipJewel(this._myJewelList);
							}
						}
					}
				}
			}
			this.UpdateFinalAttribute();
		}

		public override void UpdateFinalAttribute()
		{
			// Recomputes finalAttribute through the base class first, then multiplies it. With HP
			// 1000 and GuildHpValue 0.2, HP becomes 1200. Physical and magic attack both use
			// GuildDamageValue.
			base.UpdateUniversalData();
			this.finalAttribute.HP *= 1f + this.GuildHpValue;
			this.finalAttribute.PhyAttack *= 1f + this.GuildDamageValue;
			this.finalAttribute.MagAttack *= 1f + this.GuildDamageValue;
		}

		/// <summary>
		/// Clearing _mySkillList makes the next MySkillList read rebuild it from the new skills.
		/// Slots are set by SlotID, a SkillID with no loaded skill gives null, and slots not listed
		/// keep what they held, because SkillSlotInfo is not cleared.
		/// </summary>
		public void LoadSkillData(List<SkillSaveData> skillSaveDataList, List<SkillSlotSaveData> ssDataList)
		{
			this.SkillList.Clear();
			this._mySkillList.Clear();
			if (skillSaveDataList != null && skillSaveDataList.Count > 0)
			{
				foreach (SkillSaveData saveData in skillSaveDataList)
				{
					SkillInfo item = new SkillInfo(saveData);
					this.SkillList.Add(item);
				}
			}
			if (ssDataList != null && ssDataList.Count > 0)
			{
				foreach (SkillSlotSaveData ssData in ssDataList)
				{
					this.SkillSlotInfo[ssData.SlotID] = this.SkillList.Find((SkillInfo s) => s.Id == ssData.SkillID);
				}
			}
		}

		protected int upgradeLevel;

		private List<JewelBaseInfo> _myJewelList = new List<JewelBaseInfo>();

		private List<IPetData> _myPetList;

		public float GuildDamageValue;

		public float GuildHpValue;
	}

	[Serializable]
	public class TeamStageData
	{
		public TeamStageData()
		{
		}

		public int ID;

		public int OpenLevel;

		public int TotalLayer;

		public string SecretTitle;

		public int EggDropId;

		public int GiftDropId;
	}

	/// <summary>
	/// 密境的储存数据
	/// </summary>
	public class SecretSaveData
	{
		public SecretSaveData()
		{
		}

		public int ID;

		public int CurrentLayer;

		public int BossID;

		public int BossLevel;

		public bool IsFinished;

		public bool HasAllPass;
	}

	/// <summary>
	/// 团队数据密境数据
	/// </summary>
	public class TeamSecretInfo
	{
		/// <summary>
		/// Copies only the config values. Layer, boss and completion fields stay at their defaults
		/// until LoadSaveData or SetBossIDandLevel sets them.
		/// </summary>
		public TeamSecretInfo(TeamStageData data)
		{
			this.ID = data.ID;
			this.OpenLevel = data.OpenLevel;
			this.TotalLayer = data.TotalLayer;
			this.SecretTitle = data.SecretTitle;
			this.EggDropId = data.EggDropId;
			this.GiftDropId = data.GiftDropId;
		}

		public TeamSecretInfo()
		{
		}

		/// <summary>
		/// Makes a shallow copy. All fields are value types or strings, so changing the copy leaves
		/// the original unchanged.
		/// </summary>
		public TeamSecretInfo GetCopy()
		{
			return (TeamSecretInfo)base.MemberwiseClone();
		}

		public void SetBossIDandLevel(int bossId, int bossLevel)
		{
			this.CurrentBossID = bossId;
			this.CurrentBossLevel = bossLevel;
		}

		/// <summary>
		/// Saves only the progress fields plus ID. Config values and TotalBossId are not saved, and
		/// LoadSaveData reads back the progress fields but not ID.
		/// </summary>
		public SecretSaveData GetSecretSaveData()
		{
			return new SecretSaveData
			{
				ID = this.ID,
				CurrentLayer = this.CurrentLayer,
				BossID = this.CurrentBossID,
				BossLevel = this.CurrentBossLevel,
				IsFinished = this.IsFinished,
				HasAllPass = this.HasAllPass
			};
		}

		public void LoadSaveData(SecretSaveData data)
		{
			this.CurrentLayer = data.CurrentLayer;
			this.CurrentBossID = data.BossID;
			this.CurrentBossLevel = data.BossLevel;
			this.IsFinished = data.IsFinished;
			this.HasAllPass = data.HasAllPass;
		}

		/// <summary>
		/// HasAllPass is not reset, so the all-pass flag survives a reset.
		/// </summary>
		public void ResetSecret()
		{
			this.CurrentBossID = 0;
			this.CurrentBossLevel = 0;
			this.CurrentLayer = 0;
			this.IsFinished = false;
		}

		/// <summary>
		/// Declared with new, so it hides object.ToString. A call through an object reference
		/// returns the default text instead. Title "A" at layer 3 gives "A 3层".
		/// </summary>
		public new string ToString()
		{
			string text = string.Empty;
			string str = text;
			text = str + this.SecretTitle + " " + this.CurrentLayer.ToString() + "层";
			return text;
		}

		public int ID;

		public int OpenLevel;

		public int TotalLayer;

		public string SecretTitle;

		public int EggDropId;

		public int GiftDropId;

		public string TotalBossId;

		public int CurrentLayer;

		public int CurrentBossID;

		public int CurrentBossLevel;

		public bool IsFinished;

		public bool HasAllPass;
	}

	/// <summary>
	/// 升级系统的保存数据
	/// </summary>
	public class UpgradeSaveData
	{
		public int currentLevel;

		public bool OnReborn;

		public CommonRewardSaveData cSData;
	}

	[Serializable]
	public class UpgradeMaxLevel
	{
		public int Id;

		public int MaxLevel;
	}

	/// <summary>
	/// 升级奖励配置数据
	/// </summary>
	[Serializable]
	public class UpgradeRewardLabelData
	{
		public int level;

		public string Label1;

		public string Label2;

		public string Label3;

		public string Label4;

		public string Label5;
	}

	[Serializable]
	public class UpgradeHeroTypeRewardData
	{
		public string TheHeroType;

		public int Level;

		public string Label1;

		public string NickName;

		public int UpgradeSkillRewardId;
	}

	/// <summary>
	/// 转生和兑换货币的比例关系
	/// </summary>
	[Serializable]
	public class RebornExchangeRate
	{
		public int Id;

		public int GoldNum;

		public int DiamondNum;
	}

	/// <summary>
	/// 英雄提示奖励数据
	/// </summary>
	public class HeroTypeRewadLabel
	{
		public HeroType TheHeroType;

		public int Level;

		public string Label1;

		public SkillInfo RewardSkill;

		public string NickName;

		public HeroTypeRewadLabel(UpgradeHeroTypeRewardData data)
		{
			// The hero type string must name a HeroType member, or Enum.Parse throws.
			this.TheHeroType = (HeroType)Enum.Parse(typeof(HeroType), data.TheHeroType);
			this.Level = data.Level;
			this.Label1 = data.Label1;
			this.NickName = data.NickName;
			// Stores a copy of the matching skill, so changes to RewardSkill do not reach
			// SkillManager's entry. RewardSkill is null when no skill has the configured id.
			SkillInfo skillInfo = Singleton<SkillManager>.Instance.AllSkillList.Find((t) => { return t.Id == data.UpgradeSkillRewardId; });
			if (skillInfo != null)
			{
				this.RewardSkill = skillInfo.GetCopy();
			}
			else
			{
				this.RewardSkill = null;
			}
		}
	}
}
