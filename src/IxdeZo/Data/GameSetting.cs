/*
 * Holds the audio volumes and per-color equipment auto-sell flags and persists them locally.
 * Setting either volume applies it at once and saves, and SetDropSetting saves after each change.
 * Save writes every value plus an existence marker. Load restores values only when that marker is
 * present; it writes the backing fields directly and then applies the volumes, so loading does not
 * trigger another save.
 */
using System.Collections.Generic;
using FensaVel;
using UnityEngine;

namespace IxdeZo.Data
{
	//游戏设置系统的数据
	public class GameSetting : Singleton<GameSetting>
	{
		public GameSetting()
		{
			InitClassData();
		}

		private float bgmVolumn;
		public float BgmVolumn
		{
			get { return bgmVolumn; }
			set
			{
				bgmVolumn = value;
				MonoSingleton<BGMManager>.Instance.SetBGMVolumn(value);
				Save();
			}
		}

		private float audioVolumn;

		public float AudioVolumn
		{
			get { return audioVolumn; }
			set
			{
				audioVolumn = value;
				AudioListener.volume = value;
				Save();
			}
		}

		//自动出售设置
		public Dictionary<EquipColor, bool> EquipAutoSellData = new Dictionary<EquipColor, bool>();

		/// <summary>
		/// Uses Add, which throws on a key already present, so this runs once from the constructor;
		/// later resets go through the indexer in InitNewHeroData.
		/// </summary>
		private void InitClassData()
		{
			bgmVolumn = 1;
			audioVolumn = 1;
			EquipAutoSellData.Add(EquipColor.White, false);
			EquipAutoSellData.Add(EquipColor.Green, false);
			EquipAutoSellData.Add(EquipColor.Blue, false);
			EquipAutoSellData.Add(EquipColor.Purple, false);
			EquipAutoSellData.Add(EquipColor.Gold, false);
		}


		//自动出售装备设置
		public void SetDropSetting(EquipColor color, bool autoSell)
		{
			// The indexer adds the color if it is missing instead of throwing.
			EquipAutoSellData[color] = autoSell;
			Save();
		}

		//新建英雄时重置数据
		public override void InitNewHeroData()
		{
			// Resets the fields without saving and without pushing the volumes to BGMManager or
			// AudioListener, so the stored and applied values stay until the next Save or Load.
			bgmVolumn = 1;
			audioVolumn = 1;
			EquipAutoSellData[EquipColor.White] = false;
			EquipAutoSellData[EquipColor.Green] = false;
			EquipAutoSellData[EquipColor.Blue] = false;
			EquipAutoSellData[EquipColor.Purple] = false;
			EquipAutoSellData[EquipColor.Gold] = false;
		}


		#region 存储读取数据

		//所有数据的保存和读取通过”_“之后的字符串标明数据的用处
		public void Save()
		{
			//和角色数据相关的设置用LocalSaveDataManager
			SerializeSingleton<LocalSaveDataManager>.Instance.SaveFloat("_BgmVolumn", BgmVolumn);
			SerializeSingleton<LocalSaveDataManager>.Instance.SaveFloat("_AudioVolumn", AudioVolumn);


			// Volumes are also written straight to PlayerPrefs under the bare keys, alongside the
			// LocalSaveDataManager copies.
			PlayerPrefs.SetFloat("_BgmVolumn", BgmVolumn);
			PlayerPrefs.SetFloat("_AudioVolumn", AudioVolumn);

			//所有设置只需要存到本地，暂时不用管角色升级，领取奖励等操作清数据
			//需要注意物品的库存对设置数据的影响
			SerializeSingleton<LocalSaveDataManager>.Instance.SaveBool("_EquipWhite",
				EquipAutoSellData[EquipColor.White]);
			SerializeSingleton<LocalSaveDataManager>.Instance.SaveBool("_EquipGreen",
				EquipAutoSellData[EquipColor.Green]);
			SerializeSingleton<LocalSaveDataManager>.Instance.SaveBool("_EquipBlue",
				EquipAutoSellData[EquipColor.Blue]);
			SerializeSingleton<LocalSaveDataManager>.Instance.SaveBool("_EquipPurple",
				EquipAutoSellData[EquipColor.Purple]);
			SerializeSingleton<LocalSaveDataManager>.Instance.SaveBool("_EquipGold",
				EquipAutoSellData[EquipColor.Gold]);

			//本地加载数据，网络端不存储设置
			//标明玩家的设置已经存在
			SerializeSingleton<LocalSaveDataManager>.Instance.SaveString("_SettingExisted", "exist");

			// Flushes the pending PlayerPrefs writes to disk.
			PlayerPrefs.Save();
		}

		public void Load()
		{
			//没有存储设置，直接使用默认数据
			if (!PlayerPrefs.HasKey(
				SerializeSingleton<LocalSaveDataManager>.Instance.BaseKey + "_SettingExisted"))
			{
				// Without the marker, the defaults of full volume and no auto-sell stay in place.
				return;
			}

			// Backing fields are assigned so that the setters' Save does not run mid-load.
			bgmVolumn = SerializeSingleton<LocalSaveDataManager>.Instance.LoadFloat("_BgmVolumn");
			audioVolumn = SerializeSingleton<LocalSaveDataManager>.Instance.LoadFloat("_AudioVolumn");

			EquipAutoSellData[EquipColor.White] =
				SerializeSingleton<LocalSaveDataManager>.Instance.LoadBool("_EquipWhite");
			EquipAutoSellData[EquipColor.Green] =
				SerializeSingleton<LocalSaveDataManager>.Instance.LoadBool("_EquipGreen");
			EquipAutoSellData[EquipColor.Blue] =
				SerializeSingleton<LocalSaveDataManager>.Instance.LoadBool("_EquipBlue");
			EquipAutoSellData[EquipColor.Purple] =
				SerializeSingleton<LocalSaveDataManager>.Instance.LoadBool("_EquipPurple");
			EquipAutoSellData[EquipColor.Gold] =
				SerializeSingleton<LocalSaveDataManager>.Instance.LoadBool("_EquipGold");

			MonoSingleton<BGMManager>.Instance.SetBGMVolumn(bgmVolumn);
			AudioListener.volume = audioVolumn;
		}

		#endregion
	}
}
