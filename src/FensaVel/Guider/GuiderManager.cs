using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using IxdeZo;
using IxdeZo.Data;

namespace FensaVel.Guider
{
    /// <summary>
    /// Keeps which modules the hero has unlocked and which guides the hero has finished. A module
    /// unlocks once the hero's best stage is past its UnlockStage; each newly unlocked module is
    /// announced with the "ModuleUnlock" key. The Welcome guide is finished when the hero passes
    /// the first stage.
    /// </summary>
    public class GuiderManager : Singleton<GuiderManager>, IValueChangeEventListener
    {
        /// <summary>
        /// The overlay panel that guide views are put on; null while no guide is shown.
        /// </summary>
        public Transform GuiderPanel;

        public Dictionary<ModuleEnum, ModuleUnlockData> AllModuleUnlockData = new Dictionary<ModuleEnum, ModuleUnlockData>();

        public List<ModuleEnum> UnlockedModuleList = new List<ModuleEnum>();

        /// <summary>
        /// One entry per guide, always in the list; loading only sets IsFinished.
        /// </summary>
        public List<GuiderSaveData> FOGuiderList = new List<GuiderSaveData>();

        public GuiderManager()
        {
            InitClassData();
        }

        public override void InitClassData()
        {
            foreach (GuiderTag tag in Enum.GetValues(typeof(GuiderTag)))
            {
                GuiderSaveData guider = new GuiderSaveData();
                guider.Tag = tag;
                FOGuiderList.Add(guider);
            }
        }

        public override void InitLocalData()
        {
            // Enum.Parse throws if a table name does not match a ModuleEnum member.
            foreach (ModuleUnlockData data in LocalData.Instance.ModuleUnlockDataList)
            {
                AllModuleUnlockData.Add((ModuleEnum)Enum.Parse(typeof(ModuleEnum), data.Module), data);
            }
        }

        public override void InitEventListener()
        {
            Register(UserDataEventManager.Instance);
        }

        public override void InitNewHeroData()
        {
            UnlockedModuleList.Clear();
            foreach (GuiderSaveData guider in FOGuiderList)
            {
                guider.IsFinished = false;
            }
        }

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (key == "SetCurMaxStage")
            {
                int unlockedCount = UnlockedModuleList.Count;
                Refresh();
                if (UnlockedModuleList.Count > unlockedCount)
                {
                    UserDataEventManager.Instance.OnValueChange(unlockedCount, UnlockedModuleList.Count, "ModuleUnlock");
                }

                GuiderSaveData welcome = FOGuiderList.Find(guider => guider.Tag == GuiderTag.Welcome);
                if (!welcome.IsFinished && User.Me.CurHero.CurMaxStage > 1)
                {
                    welcome.IsFinished = true;
                    Save();
                }
            }
        }

        /// <summary>
        /// Rebuilds the unlocked modules from the hero's best stage.
        /// </summary>
        public void Refresh()
        {
            UnlockedModuleList.Clear();
            foreach (KeyValuePair<ModuleEnum, ModuleUnlockData> pair in AllModuleUnlockData)
            {
                if (User.Me.CurHero.CurMaxStage > pair.Value.UnlockStage)
                {
                    UnlockedModuleList.Add(pair.Key);
                }
            }
        }

        /// <summary>
        /// Saved locally as a string, which stays out of the DataKeyList that ValidateLocalData counts.
        /// </summary>
        public void Save()
        {
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveString("_GuiderData", JsonHelper.Serialize(FOGuiderList));
            Singleton<ServerDataManager>.Instance.SaveGuiderData(FOGuiderList);
        }

        public void Load()
        {
            string saved = SerializeSingleton<LocalSaveDataManager>.Instance.LoadString("_GuiderData");
            if (!string.IsNullOrEmpty(saved))
            {
                SetSaveData(JsonHelper.JsonToClasses<GuiderSaveData>(saved));
            }
        }

        /// <summary>
        /// Reads the list saved by ServerDataManager.SaveGuiderData from the recovery data.
        /// </summary>
        public void LoadGuiderServerData(JsonData data)
        {
            SetSaveData(JsonHelper.JsonToClasses<GuiderSaveData>(data["guiderData"]["GuiderData"].ToString()));
        }

        /// <summary>
        /// With nothing saved the guides keep their state; saved guides that no longer exist are
        /// dropped.
        /// </summary>
        void SetSaveData(List<GuiderSaveData> saveList)
        {
            if (saveList == null)
            {
                return;
            }
            foreach (GuiderSaveData save in saveList)
            {
                GuiderSaveData guider = FOGuiderList.Find(g => g.Tag == save.Tag);
                if (guider != null)
                {
                    guider.IsFinished = save.IsFinished;
                }
            }
        }
    }
}
