/*
 * Shows up to three reward icons in a row on a background, using the "RewardList" passed when the
 * window opens. For one to three rewards, Init clears the background's children, sets its width to
 * 400 and places the rewards at fixed offsets. GenerateReward clones one of four serialized
 * prefabs by reward type and hands the reward to that prefab's ActivityRewardItemUI.
 */
namespace IxdeZo.UI
{
    using UnityEngine;
    using System.Collections;
    using FensaVel.UI;
    using IxdeZo.Data;
    using FensaVel;
    using System.Collections.Generic;
    using CodeStage.AntiCheat.ObscuredTypes;

    public class ChestHintPopupUI : MMUIBaseWindow, IValueChangeEventListener
    {
        /// <summary>
        /// Set in the inspector: common is for diamond, gold and honour, item for items, genius for
        /// geniuses and their fragments, and pet for pets and their fragments.
        /// </summary>
        [SerializeField]
        GameObject common;
        [SerializeField]
        GameObject item;
        [SerializeField]
        GameObject genius;
        [SerializeField]
        GameObject pet;
        GameObject bg;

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
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register(Singleton<UserDataEventManager>.Instance);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // The hash must hold a List<CommonRewardData> under "RewardList"; the as cast yields
            // null for any other type.
            List<CommonRewardData> RewardList = hash["RewardList"] as List<CommonRewardData>;
            Init(RewardList);
        }

        public override void LoadContent()
        {
            // Only the background is looked up here; the reward prefabs come from the serialized
            // fields.
            bg = MMUIHelper.FindDeepChild(gameObject, "bg").gameObject;
        }

        public void Init(List<CommonRewardData> RewardDataList)
        {
            MMUIHelper.DestroyAllChildren(bg.transform);
            // Positions are fixed by count: one reward is centred, two sit at x = -70 and 70, and
            // three at -120, 0 and 120. A list of zero or of four or more only logs a message and
            // places nothing.
            switch (RewardDataList.Count)
            {
                case 1:
                    bg.GetComponent<UISprite>().width = 400;
                    var go1 = GenerateReward(RewardDataList[0]);
                    go1.transform.parent = bg.transform;
                    go1.transform.localScale = Vector3.one;
                    go1.transform.localPosition = new Vector3(0, 0, 0);
                    break;
                case 2:
                    bg.GetComponent<UISprite>().width = 400;
                    var go2 = GenerateReward(RewardDataList[0]);
                    go2.transform.parent = bg.transform;
                    go2.transform.localScale = Vector3.one;
                    go2.transform.localPosition = new Vector3(-70, 0, 0);
                    var go3 = GenerateReward(RewardDataList[1]);
                    go3.transform.parent = bg.transform;
                    go3.transform.localScale = Vector3.one;
                    go3.transform.localPosition = new Vector3(70, 0, 0);
                    break;
                case 3:
                    bg.GetComponent<UISprite>().width = 400;
                    var go4 = GenerateReward(RewardDataList[0]);
                    go4.transform.parent = bg.transform;
                    go4.transform.localScale = Vector3.one;
                    go4.transform.localPosition = new Vector3(-120, 0, 0);
                    var go5 = GenerateReward(RewardDataList[1]);
                    go5.transform.parent = bg.transform;
                    go5.transform.localScale = Vector3.one;
                    go5.transform.localPosition = new Vector3(0, 0, 0);
                    var go6 = GenerateReward(RewardDataList[2]);
                    go6.transform.parent = bg.transform;
                    go6.transform.localScale = Vector3.one;
                    go6.transform.localPosition = new Vector3(120, 0, 0);
                    break;
                default:
                    Debug.Log("超出能支持的奖励数目限制");
                    break;
            }
        }

        public GameObject GenerateReward(CommonRewardData reward)
        {
            // Diamond, gold and honour share one prefab, and each fragment type shares the prefab
            // of its whole type; any reward type outside these cases returns null.
            switch (reward.RewardType)
            {
                case CommonRewardType.Diamond:
                case CommonRewardType.Gold:
                case CommonRewardType.Honour:
                    var go = Instantiate(common) as GameObject;
                    go.GetComponent<ActivityRewardItemUI>().SetReward(reward);
                    return go;
                case CommonRewardType.Item:
                    var go2 = Instantiate(item) as GameObject;
                    go2.GetComponent<ActivityRewardItemUI>().SetReward(reward);
                    return go2;
                case CommonRewardType.GeniusFrag:
                case CommonRewardType.Genius:
                    var go4 = Instantiate(genius) as GameObject;
                    go4.GetComponent<ActivityRewardItemUI>().SetReward(reward);
                    return go4;
                case CommonRewardType.PetFrag:
                case CommonRewardType.Pet:
                    var go3 = Instantiate(pet) as GameObject;
                    go3.GetComponent<ActivityRewardItemUI>().SetReward(reward);
                    return go3;
            }
            return null;
        }
    }
}
