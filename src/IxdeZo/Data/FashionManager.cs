/*
 * Holds every fashion entry loaded from LocalData and answers lookups over it: by id, by reward,
 * by slot for the current hero's type, and a weighted random pick per slot. It also flattens a
 * hero's or guild boss's worn fashion into per-slot ids in FashionCptData and pushes the current
 * hero's data onto a FashionCpt component.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.Fashion;
using IxdeZo.Role;
using IxdeZo.Utils;
using JsonOrg;
using System;
using System.Collections.Generic;
using XLua;

namespace IxdeZo.Data
{
	[Hotfix(HotfixFlag.Stateless), LuaCallCSharp(GenFlag.No)]
	public class FashionManager : Singleton<FashionManager>
	{
		public List<FashionInfo> FashionInfoList = new List<FashionInfo>();

		public override void InitLocalData()
		{
			LocalData.Instance.FashionDataList.ForEach(delegate(FashionData faData)
			{
				this.FashionInfoList.Add(new FashionInfo(faData));
			});
		}

		/// <summary>
		/// Keeps entries for the slot whose MatchedHeroType has the same name as the current hero's
		/// HeroType (Enum.Parse throws if none does), drops zero-weight entries, draws one by
		/// weight and resolves its id back to the entry.
		/// </summary>
		public FashionInfo GetRandomFashionInfo(FashionPos pos)
		{
			List<FashionInfo> list = this.FashionInfoList.FindAll((FashionInfo t) => t.FaPosition == pos && t.MatchedType == (MatchedHeroType)Enum.Parse(typeof(MatchedHeroType), User.Me.CurHero.HeroType.ToString()));
			List<RandomObject> weightedList = new List<RandomObject>();
			foreach (FashionInfo current in list)
			{
				RandomObject randomObject = new RandomObject();
				randomObject.Id = current.FasionId;
				randomObject.Weight = current.Weight;
				if (randomObject.Weight != 0)
				{
					weightedList.Add(randomObject);
				}
			}
			return this.GetFashionById(RandomHelper.getTList<RandomObject>(weightedList, 1)[0].Id);
		}

		/// <summary>
		/// Find returns null when no id matches, so GetCopy then throws NullReferenceException.
		/// </summary>
		public FashionInfo GetFashionCopy(int fashionId)
		{
			return this.FashionInfoList.Find((FashionInfo t) => t.FasionId == fashionId).GetCopy();
		}

		/// <summary>
		/// Returns null when no entry has that id.
		/// </summary>
		public FashionInfo GetFashionById(int id)
		{
			return this.FashionInfoList.Find((FashionInfo t) => t.FasionId == id);
		}

		/// <summary>
		/// Only entries that match the current hero count; null when none do.
		/// </summary>
		public FashionInfo GetFashionByRewardId(int id)
		{
			return this.FashionInfoList.Find((FashionInfo t) => t.RewardId == id && t.MatchCurHero);
		}

		public FashionInfo GetHeroFashionByLevel(HeroType type, int level, FashionPos pos)
		{
			// Takes the first entry for the slot with PosId 1 whose matched type has the current
			// hero's type name.
			FashionInfo fashionInfo = this.FashionInfoList.Find((FashionInfo t) => t.FaPosition == pos && t.PosId == 1 && t.MatchedType == (MatchedHeroType)Enum.Parse(typeof(MatchedHeroType), User.Me.CurHero.HeroType.ToString()));
			return fashionInfo;
		}

		/// <summary>
		/// bodyID is the hero's upgrade level; each slot id is the worn fashion's PosId, or 0 for
		/// an empty slot.
		/// </summary>
		public FashionCptData GetFashionCptData(HeroInfo heroData)
		{
			FashionCptData fashionCptData = new FashionCptData();
			fashionCptData.bodyID = (int)heroData.UpgradeLevel;
			fashionCptData.helmetID = ((heroData.BodyFashionList[FashionPos.Helmet] == null) ? 0 : heroData.BodyFashionList[FashionPos.Helmet].PosId);
			fashionCptData.maskID = ((heroData.BodyFashionList[FashionPos.Mask] == null) ? 0 : heroData.BodyFashionList[FashionPos.Mask].PosId);
			fashionCptData.bracerID = ((heroData.BodyFashionList[FashionPos.Bracer] == null) ? 0 : heroData.BodyFashionList[FashionPos.Bracer].PosId);
			fashionCptData.weaponID = ((heroData.BodyFashionList[FashionPos.Weapon] == null) ? 0 : heroData.BodyFashionList[FashionPos.Weapon].PosId);
			fashionCptData.beltID = ((heroData.BodyFashionList[FashionPos.Belt] == null) ? 0 : heroData.BodyFashionList[FashionPos.Belt].PosId);
			fashionCptData.wingID = ((heroData.BodyFashionList[FashionPos.Wing] == null) ? 0 : heroData.BodyFashionList[FashionPos.Wing].PosId);
			return fashionCptData;
		}
		/// <summary>
		/// Boss slot ids are copied as stored, with the body fixed at 1.
		/// </summary>
		public FashionCptData GetFashionCptData(GuildBossInfo bossData)
		{
			FashionCptData fashionCptData = new FashionCptData();
			fashionCptData.bodyID = 1;
			fashionCptData.helmetID = bossData.FashionData[FashionPos.Helmet];
			fashionCptData.maskID = bossData.FashionData[FashionPos.Mask];
			fashionCptData.bracerID = bossData.FashionData[FashionPos.Bracer];
			fashionCptData.weaponID = bossData.FashionData[FashionPos.Weapon];
			fashionCptData.beltID = bossData.FashionData[FashionPos.Belt];
			fashionCptData.wingID = bossData.FashionData[FashionPos.Wing];
			return fashionCptData;
		}

		/// <summary>
		/// Rebuilds the current hero's slot ids and applies them to the local hero's FashionCpt,
		/// skipping a hero object without that component.
		/// </summary>
		public void RefreshMyselfRoleFashion()
		{
			FashionCptData fashionCptData = FashionManager.Instance.GetFashionCptData(User.Me.CurHero);
			FashionCpt component = RoleManager.Instance.MyHero().GetComponent<FashionCpt>();
			if (component != null)
			{
				RoleManager.Instance.MyHero().GetComponent<FashionCpt>().SetFashion(fashionCptData, 0);
			}
		}

		/// <summary>
		/// Applies the current hero's fashion ids to the given component, whatever role it belongs
		/// to; a null component is ignored.
		/// </summary>
		public void RefreshRoleFashion(FashionCpt faCpt)
		{
			FashionCptData fashionCptData = FashionManager.Instance.GetFashionCptData(User.Me.CurHero);
			if (faCpt != null)
			{
				faCpt.SetFashion(fashionCptData, 0);
			}
		}
	}
}
