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
		public TeamPlayerInfo(HeroInfo baseHero)
		{
			this.attriGrowth = baseHero.AttriGrowth;
			this.ID = baseHero.ID;
			this.HeroName = baseHero.HeroName;
			this.HeroType = baseHero.HeroType;
			// InitClassData runs after ID, name, type and growth are copied, so it sees the base
			// hero's values.
			this.InitClassData();
		}

		public override string RoleName
		{
			get
			{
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
				// The raw upgrade level is halved and rounded up, so a raw 4 gives 2 and a raw 5
				// gives 3.
				return this.upgradeLevel / 2 + this.upgradeLevel % 2;
			}
		}

		public int Likability { get; private set; }

		public int CurRankLevel { get; private set; }

		public override FLAttribute FinalFLAttribute
		{
			get
			{
				// The affinity multiplier is applied on every read, so finalFLAttribute itself
				// stays unscaled.
				return this.finalFLAttribute * LikabilityHelper.LikabilityToPro(this.Likability);
			}
		}

		public override List<IPetData> MyPetList
		{
			get
			{
				return this._myPetList;
			}
		}

		public override Dictionary<int, int> MyJewelList
		{
			get
			{
				Dictionary<int, int> dictionary = new Dictionary<int, int>();
				// This counts jewels per id. Two jewels with id 7 and one with id 9 give {7: 2, 9:
				// 1}. A new dictionary is built on each read.
				foreach (JewelBaseInfo jewelBaseInfo in this._myJewelList)
				{
					if (dictionary.ContainsKey(jewelBaseInfo.Id))
					{
						Dictionary<int, int> dictionary2 = dictionary;
						int id;
						int key;
						id = (key = jewelBaseInfo.Id);
						int num2 = dictionary2[key];
						dictionary2[id] = num2 + 1;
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
				List<JewelSkillInfo> list = new List<JewelSkillInfo>();
				foreach (JewelBaseInfo jewelBaseInfo in this._myJewelList)
				{
					if (jewelBaseInfo.ThisJewelType == JewelType.Super)
					{
						// Copies are handed out so callers cannot change the jewel's own skill.
						list.Add(((SuperJewelInfo)jewelBaseInfo).ThisSkill.GetCopy());
					}
				}
				return list;
			}
		}

		public void RefreshTeamData(JsonData data)
		{
			this.HeroUUID = data["HeroUUID"].ToString();
			this.CurLevel = int.Parse(data["CurLevel"].ToString());
			this.Likability = int.Parse(data["Likability"].ToString());
			this.UserHeroName = data["Name"].ToString();
			this.upgradeLevel = int.Parse(data["UpgradeLevel"].ToString());
			// The hero type from the server replaces the one copied from the base hero. Enum.Parse
			// throws on an unknown name.
			this.HeroType = (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
			this.GeniusList.Clear();
			this.GeniusSlotInfo.Clear();
			// This prepares six empty talent slots. They are used only when the server sends no
			// slot data.
			for (int i = 1; i <= 6; i++)
			{
				this.GeniusSlotInfo.Add(i, null);
			}
			JsonData rawData = data["GeniusData"];
			List<GeniusSaveData> list = ServerDataHelper.LoadServerDataList<GeniusSaveData>(rawData, "GeniusData");
			if (list != null && list.Count > 0)
			{
				list.ForEach(delegate (GeniusSaveData geSaveData)
				{
					this.GeniusList.Add(new GeniusInfo(geSaveData));
				});
			}
			List<GeniusSlotSaveData> list2 = ServerDataHelper.LoadServerDataList<GeniusSlotSaveData>(rawData, "GeniusSlotData");
			if (list2 != null && list2.Count > 0)
			{
				// When slot data exists, the defaults are dropped, so only the slots the server
				// lists remain. A duplicate SlotID makes Add throw.
				this.GeniusSlotInfo.Clear();
				foreach (GeniusSlotSaveData item in list2)
				{
					// Find yields null when the talent id is not in GeniusList, leaving that slot
					// empty.
					this.GeniusSlotInfo.Add(item.SlotID, this.GeniusList.Find((GeniusInfo t) => t.Id == item.GeniusID));
				}
			}
			JsonData jsonData = data["AttriData"];
			this.userBaseFLAttribute.Strength = float.Parse(jsonData["Strength"].ToString());
			this.userBaseFLAttribute.Spirit = float.Parse(jsonData["Spirit"].ToString());
			this.userBaseFLAttribute.Intelligence = float.Parse(jsonData["Intelligence"].ToString());
			this.userBaseFLAttribute.Agility = float.Parse(jsonData["Agility"].ToString());
			this.userBaseFLAttribute.Stamina = float.Parse(jsonData["Stamina"].ToString());
			this.userBaseFLAttribute.Luck = float.Parse(jsonData["Luck"].ToString());
			List<EquipSaveData> list3 = ServerDataHelper.LoadServerDataList<EquipSaveData>(data, "EquipData");
			if (list3 != null && list3.Count > 0)
			{
				foreach (EquipSaveData equipSaveData in list3)
				{
					EquipInfo equipInfo = new EquipInfo(equipSaveData, this);
					// Gear is overwritten per position. Positions missing from the data keep
					// whatever was equipped before.
					this.EquipedList[equipInfo.EquipPosition] = equipInfo;
				}
			}
			this.SkillList.Clear();
			JsonData rawData2 = data["SkillData"];
			List<SkillSaveData> skillSaveDataList = ServerDataHelper.LoadServerDataList<SkillSaveData>(rawData2, "SkillData");
			List<SkillSlotSaveData> ssDataList = ServerDataHelper.LoadServerDataList<SkillSlotSaveData>(rawData2, "SkillSlotData");
			this.LoadSkillData(skillSaveDataList, ssDataList);
			this.PosRefineData.Clear();
			JsonData jsonData2 = data["RefineData"];
			// Forcing array type lets Count and indexing work on the value read here.
			jsonData2.SetJsonType(JsonType.Array);
			for (int j = 0; j < jsonData2.Count; j++)
			{
				JsonData jsonData3 = jsonData2[j];
				RefineAttriSaveData refineAttriSaveData = new RefineAttriSaveData();
				refineAttriSaveData.Position = jsonData3["Position"].ToString();
				refineAttriSaveData.CurrentLevel = int.Parse(jsonData3["CurrentLevel"].ToString());
				refineAttriSaveData.CurrentRank = int.Parse(jsonData3["CurrentRank"].ToString());
				EquipPos key = (EquipPos)Enum.Parse(typeof(EquipPos), refineAttriSaveData.Position);
				// Add throws if two entries name the same equipment position.
				this.PosRefineData.Add(key, new RefineInfo(refineAttriSaveData));
			}
			List<FashionSaveData> userFashionAllData = ServerDataHelper.LoadServerDataList<FashionSaveData>(data, "FashionData");
			this.LoadFashionData(null, userFashionAllData);
			this.ArtifactList.Clear();
			JsonData jsonData4 = data["ArtifactData"];
			jsonData4.SetJsonType(JsonType.Array);
			for (int k = 0; k < jsonData4.Count; k++)
			{
				JsonData jsonData5 = jsonData4[k];
				ArtifactInfo artifactInfo = new ArtifactInfo(new ArtifactSaveData
				{
					Id = int.Parse(jsonData5["ArtifactId"].ToString()),
					Level = int.Parse(jsonData5["ArtifactLevel"].ToString()),
					IsActivateAttri1 = bool.Parse(jsonData5["IsActivateAttri1"].ToString()),
					IsActivateAttri2 = bool.Parse(jsonData5["IsActivateAttri2"].ToString()),
					IsActivateAttri3 = bool.Parse(jsonData5["IsActivateAttri3"].ToString()),
					IsActivateAttri4 = bool.Parse(jsonData5["IsActivateAttri4"].ToString())
				});
				artifactInfo.SetOwner(this);
				this.ArtifactList.Add(artifactInfo);
			}
			this.DungeonPassList.Clear();
			// Every known dungeon starts at stage 1. Server entries below then overwrite only the
			// dungeons they name.
			foreach (int key2 in Singleton<DungeonManager>.Instance.AllDungeonList.Keys)
			{
				this.DungeonPassList.Add(key2, 1);
			}
			JsonData jsonData6 = data["HeroDungeonData"];
			jsonData6.SetJsonType(JsonType.Array);
			for (int l = 0; l < jsonData6.Count; l++)
			{
				JsonData jsonData7 = jsonData6[l];
				int key3 = int.Parse(jsonData7["DungeonId"].ToString());
				int value = int.Parse(jsonData7["PassStageId"].ToString());
				this.DungeonPassList[key3] = value;
			}
			JsonData jsonData8 = data["HeroPetSlotData"];
			if (this._myPetList == null)
			{
				this._myPetList = new List<IPetData>();
			}
			List<PetInfo> tempList = new List<PetInfo>();
			List<PetSaveData> list4 = JsonHelper.JsonToClasses<PetSaveData>(jsonData8.ToString());
			this._myPetList.Clear();
			// Each rebuild creates fresh PetInfo objects, so teammates do not share pet state.
			MonoSingleton<LocalData>.Instance.AllPetData.ForEach(delegate (PetData t)
			{
				tempList.Add(new PetInfo(t));
			});
			foreach (PetSaveData item2 in list4)
			{
				// Find returns null when the pet id is not in LocalData, and then ResolveData
				// throws.
				PetInfo petInfo = tempList.Find((PetInfo t) => t.PetID == item2.PetId);
				petInfo.ResolveData(item2);
				this._myPetList.Add(petInfo);
			}
			JsonData jsonData9 = data["GuildData"];
			this.GuildHpValue = float.Parse(jsonData9["HPbonusValue"].ToString());
			this.GuildDamageValue = float.Parse(jsonData9["DMGbonusValue"].ToString());
			JsonData rawData3 = data["JewelData"];
			List<EquipJewelSaveData> list5 = JsonHelper.JsonToClasses<EquipJewelSaveData>(rawData3.ToString());
			// If the jewel data parses to null, the previous jewel list is kept as is.
			if (list5 != null)
			{
				this._myJewelList.Clear();
				foreach (EquipJewelSaveData equipJewelSaveData in list5)
				{
					EquipPos pos = (EquipPos)Enum.Parse(typeof(EquipPos), equipJewelSaveData.EquipPos);
					string jewelIDs = equipJewelSaveData.JewelIDs;
					JsonData jsonData10 = JsonHelper.Deserialize<JsonData>(jewelIDs);
					if (jsonData10 != null)
					{
						foreach (KeyValuePair<string, JsonData> keyValuePair in (System.Collections.IEnumerable)jsonData10)
						{
							// Empty socket values are skipped.
							if (!string.IsNullOrEmpty(keyValuePair.Value.ToString()))
							{
								int id = int.Parse(keyValuePair.Value.ToString());
								// The jewel object comes from the shared JewelManager table. An id
								// missing from that table throws KeyNotFoundException.
								JewelBaseInfo jewelBaseInfo = Singleton<JewelManager>.Instance.AllJewelList[id];
								jewelBaseInfo.EquipJewel(this._myJewelList);
							}
						}
					}
				}
			}
			// Final stats are recomputed last so that gear, talents, pets, jewels and guild
			// bonuses loaded above are all included.
			this.UpdateFinalAttribute();
		}

		public override void UpdateFinalAttribute()
		{
			base.UpdateUniversalData();
			// Guild bonuses are fractions added to 1, so an HP bonus of 0.1 gives HP × 1.1. This
			// must run after UpdateUniversalData, which rebuilds finalAttribute; otherwise the
			// bonus would be overwritten.
			this.finalAttribute.HP *= 1f + this.GuildHpValue;
			// A single damage bonus scales both physical and magic attack.
			this.finalAttribute.PhyAttack *= 1f + this.GuildDamageValue;
			this.finalAttribute.MagAttack *= 1f + this.GuildDamageValue;
		}

		public void LoadSkillData(List<SkillSaveData> skillSaveDataList, List<SkillSlotSaveData> ssDataList)
		{
			// Skills are cleared before loading, so a null or empty list leaves the hero with no
			// skills.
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
					// An unknown SkillID puts null in that slot.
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

		public TeamSecretInfo GetCopy()
		{
			// MemberwiseClone gives an independent copy here, since every field is a value type or
			// a string.
			return (TeamSecretInfo)base.MemberwiseClone();
		}

		public void SetBossIDandLevel(int bossId, int bossLevel)
		{
			this.CurrentBossID = bossId;
			this.CurrentBossLevel = bossLevel;
		}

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
		/// HasAllPass survives a reset, so clearing progress does not lose the all-cleared flag.
		/// </summary>
		public void ResetSecret()
		{
			this.CurrentBossID = 0;
			this.CurrentBossLevel = 0;
			this.CurrentLayer = 0;
			this.IsFinished = false;
		}

		/// <summary>
		/// The new keyword hides object.ToString, so this text is produced only when the call is
		/// made through a TeamSecretInfo reference.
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
			this.TheHeroType = (HeroType)Enum.Parse(typeof(HeroType), data.TheHeroType);
			this.Level = data.Level;
			this.Label1 = data.Label1;
			this.NickName = data.NickName;
			// RewardSkill is left null when the reward id matches no skill. Otherwise it holds a
			// copy, so changes do not reach the shared skill table.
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
