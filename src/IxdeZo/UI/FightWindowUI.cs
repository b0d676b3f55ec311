using System.Collections;
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;
using IxdeZo.Stage;

namespace IxdeZo.UI
{
    /// <summary>
    /// The stage fight's window. StageShell.Start leaves the heroes' AI stopped; the fight begins
    /// when this window opens. After a lost boss fight the stage no longer challenges its boss by
    /// itself, and the boss button challenges it again. It shows how many stage chests the hero
    /// holds, and its chest button opens the oldest one (EDStageChestManager.UseStageChest).
    /// </summary>
    public class FightWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        UILabel label_stageChest;
        GameObject btn_openStageChest;

        public override void LoadContent()
        {
            GameObject btn_challengeBoss = MMUIHelper.FindDeepChild(gameObject, "btn_challengeBoss").gameObject;
            UIEventListener.Get(btn_challengeBoss).onClick = go => StageShell.Instance.StartBossFight();
            label_stageChest = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_stageChest");
            btn_openStageChest = MMUIHelper.FindDeepChild(gameObject, "btn_openStageChest").gameObject;
            UIEventListener.Get(btn_openStageChest).onClick = go => OpenStageChest();
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register(Singleton<UserDataEventManager>.Instance);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            StageShell.Instance.StartHeroAI();
            RefreshStageChest();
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
            if (key == "GetNewStageChest" || key == "UseStageChest")
            {
                RefreshStageChest();
            }
        }

        void RefreshStageChest()
        {
            int count = Singleton<EDStageChestManager>.Instance.CurrentStageChestInfo.Count;
            label_stageChest.text = "关卡宝箱：" + count;
            btn_openStageChest.SetActive(count > 0);
        }

        void OpenStageChest()
        {
            EDStageChestInfo chest = Singleton<EDStageChestManager>.Instance.CurrentStageChestInfo[0];
            Singleton<EDStageChestManager>.Instance.UseStageChest(chest);
            RewardHelper.ShowCommonRewardPopup(chest.RewardList);
        }
    }
}
