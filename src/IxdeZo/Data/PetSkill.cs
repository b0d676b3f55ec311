using System;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;


namespace IxdeZo.Data
{
	/// <summary>
	/// Pet skill save data
	/// </summary>
	public class PetSkillSaveData
	{
		public int PetSkillId;			//skill ID
		public int PetSkillStar;			//skill level
	}

	/// <summary>
	/// Pet skill data, local read only
	/// </summary>
	[System.Serializable]
	public class PetSkillData
	{
		public int Id;					// Unique id of every skill in the table
		public string Describe;			// Skill description
		public string SkillName;			// skill name
		public string SkillType;			// Skill type, read in as a string
		public float InitValue;			// skill root value
		public float DeltaValue;			// skill growth value
		public float CD;                // skill cooldown
		public string SkillEffect;		//Skill Effect Enumeration Read
		public float LastTime;            // Skill duration (for skill effects)
	}


	/// <summary>
	/// Runtime pet skill built from one table row. Only the id and the star level are saved; every
	/// other value is re-read from the table.
	/// </summary>
	public class PetSkillInfo : IxdeZo.DataInterface.ISkillData
	{
		public ObscuredInt PetSkillId;
		public string TheSkillType;
		
		//Skill describes basic values, and combined with star-star values, the final value is the skill actual value. Skill display data using skill actual values
		public ObscuredFloat InitValue;
		public ObscuredFloat DeltaValue;
		
		//Skill initialization read
		public PetSkillInfo(PetSkillData data)
		{
			PetSkillId = data.Id;
			SkillID = data.Id;
			SkillName = data.SkillName;
			TheSkillType = data.SkillType;
			PetSkillDescribe = data.Describe;
			InitValue = data.InitValue;
			DeltaValue = data.DeltaValue;
			// An empty effect name leaves SkillEffect at its default. Any other name must match a
			// RoleSkillEffect member, or Enum.Parse throws.
			if (data.SkillEffect != string.Empty)
			{
				SkillEffect = (RoleSkillEffect)Enum.Parse(typeof(RoleSkillEffect), data.SkillEffect);
			}
			SkillLastTime = data.LastTime;
			CD = data.CD;
		}


		
		#region ISKillData interface

		public string SkillName { get; set; }

		public SkillType SkillType
		{
			get
			{
				// Always reported as passive, whatever TheSkillType holds.
				return SkillType.Passive;
			}
		}

		public RoleSkillEffect SkillEffect { get; private set; }

		public int SkillID { get; set; }

		public float SkillCD
		{ 
			get
			{
				return CD;
			}
		}

		//duration
		public float SkillLastTime { get; private set; }
		
		//The actual value of the skill value refers to the final number, which needs to be calculated from the star.
		public float SkillValue
		{ 
			get
			{ 
				return FinalValue; 
			}
		}

		//Skill Fixed Damage Value
		public float SkillFixDamage { get; private set; }

		#endregion

		
		//Skill current level (0 star initial).
		public ObscuredInt CurrentStar { get; private set; }

		//Skill description text
		public string PetSkillDescribe { get; private set; }

		//Skill real description text (numbers will be replaced by skill real level values).
		public string ShowDescribe 
		{ 
			get
			{
				//To display the actual values in the skill description, you need to use the final skill value calculated in the star level.
				return string.Format(PetSkillDescribe, ((int)(FinalValue * 100)).ToString() +"%");
			}
		}

		//Skill next star Number of debris consumed.
		public ObscuredInt UnLockNextStarNum
		{
			get
			{
				// Cost of the next star, asked for CurrentStar + 1. A result of -1 means there is
				// no further star.
				return PetManager.Instance.GetSkillUpNum (CurrentStar + 1);
			}
		}

		//Is it possible to boost your skills?
		public bool IsSkillStarUPAble
		{
			get
			{
				// This check must come before the count check. An item count is never below -1, so
				// without it a maxed skill would pass.
				if (UnLockNextStarNum == -1)
				{
					return false;
				}
				// Compares the held count of item id 25 with the cost of the next star.
				if (ItemManager.Instance.GetItemNumById(25) >= UnLockNextStarNum)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		//Raise the skill star level
		public void SkillStarUP()
		{
			// No cost is taken and no limit is checked here. IsSkillStarUPAble holds the check.
			CurrentStar++;
		}

		//The value of the skill after calculating the star level.
		public ObscuredFloat FinalValue
		{
			get
			{
				// Example: InitValue 0.1, DeltaValue 0.05 and star 3 give 0.1 + 3 * 0.05 = 0.25.
				// At star 0 it equals InitValue.
				return InitValue + CurrentStar * DeltaValue;
			}
		}

		//Skill CD time in seconds
		public ObscuredFloat CD { get; private set; }
		#region save and load

		//Only star levels are stored.
		public PetSkillSaveData GetPetSkillSaveData()
		{
			PetSkillSaveData data = new PetSkillSaveData ();
			// Same content as GetSaveData: only the id and the star level.
			data.PetSkillId = PetSkillId;
			data.PetSkillStar = CurrentStar;

			return data;
		}

		//Only star levels are stored.
		public PetSkillSaveData GetSaveData()
		{
			PetSkillSaveData data = new PetSkillSaveData();
			data.PetSkillId = PetSkillId;
			data.PetSkillStar = CurrentStar;

			return data;
		}

		//Get a copy to avoid quoting
		public PetSkillInfo GetCopy()
		{
			// Copies the field values, so changing the star on the copy leaves this instance
			// unchanged.
			return (PetSkillInfo)this.MemberwiseClone();
		}

		//Set star level
		public void SetCurrentStar(int star)
		{
			CurrentStar = star;
		}
		//Read in stored star level
		public void LoadSaveData(PetSkillSaveData data)
		{
			// Only the star is applied. data.PetSkillId is not compared with this skill's id.
			CurrentStar = data.PetSkillStar;
		}
		#endregion
	}
}
