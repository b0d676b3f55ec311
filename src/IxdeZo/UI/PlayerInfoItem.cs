/*
 * Shared player card for ranking and arena lists. Awake runs the virtual LoadContent so subclasses
 * can cache extra widgets. SetHeroInfo stores a display key and a player summary, then calls the
 * virtual RefreshUI. RefreshUI fills the class, name, head icon, frame and VIP badge, plus one
 * value line chosen by the key. Subclasses extend LoadContent and RefreshUI and call the base
 * version first.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
// ReSharper disable once CheckNamespace
namespace IxdeZo.UI
{
    public class PlayerInfoItem : MonoBehaviour
    {
        protected GameObject HeroName;
        protected UILabel label_heroType;
        protected UILabel label_power;
        protected UISprite headIcon;
        protected UISprite headFrame;
        protected UILabel label_privilege;
        protected GameObject privilege;
        /// <summary>
        /// Set only through SetHeroInfo; RefreshUI and the click handler both read it.
        /// </summary>
        protected PvpSimpleInfo thisHeroInfo;
        /// <summary>
        /// Chooses what label_power shows; the empty default means fight power.
        /// </summary>
        protected string key = string.Empty;

        /// <summary>
        /// Wraps one player summary as an item for a looping list.
        /// </summary>
        public class PlayerInfoData : LoopItemData
        {
            public PvpSimpleInfo ThisHeroInfo;

            public PlayerInfoData(PvpSimpleInfo hero)
            {
                ThisHeroInfo = hero;
            }
        }

        // Use this for initialization
        protected virtual void Awake()
        {
            LoadContent();
            // The click handler is added only when a UIButton is attached. It reads thisHeroInfo
            // at click time, so it always opens the summary that was set most recently.
            if (GetComponent<UIButton>() != null)
            {
                UIEventListener.Get(gameObject).onClick =
                    go => Singleton<FriendsManager>.Instance.ShowSimpleInfo(thisHeroInfo.HeroUUID);
            }

        }
        protected virtual void LoadContent()
        {
            HeroName = MMUIHelper.FindDeepChild(gameObject, "HeroName").gameObject;
            label_heroType = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_heroType");
            label_power = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_power");
            headIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headIcon");
            headFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headFrame");
            label_privilege = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_privilege");
            privilege = MMUIHelper.FindDeepChild(gameObject, "privilege").gameObject;
        }
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }

        public virtual void RefreshUI()
        {
            label_heroType.text = MMUIHelper.BuildString(HeroUIUtil.GetHeroTypeDes(thisHeroInfo.HeroType,thisHeroInfo.UpgradeLevel));
            // "Stage" shows CurMaxStage and "Bonus" shows BonusScore. "Power", "PVP" and any other
            // key, including the empty default, show fight power.
            switch (key)
            {
                case "Power":
                    label_power.text = MMUIHelper.BuildString((string)Localization.Get("heroPower"), ": ", thisHeroInfo.FightPower);
                    break;
                case "PVP":
                    label_power.text = MMUIHelper.BuildString((string) Localization.Get("heroPower"), ": ", thisHeroInfo.FightPower);
                    break;
                case "Stage":
                    label_power.text = MMUIHelper.BuildString("最远关卡", ": ", thisHeroInfo.CurMaxStage);
                    break;
                case "Bonus":
                    label_power.text = MMUIHelper.BuildString("赏金", ": ", thisHeroInfo.BonusScore);
                    break; 
                default:
                    label_power.text = MMUIHelper.BuildString((string)Localization.Get("heroPower"), ": ", thisHeroInfo.FightPower);
                    break;
            }
            HeroName.GetComponent<HeroNameUI>().RefreshName(thisHeroInfo.UserHeroName, thisHeroInfo.RebornLevel, thisHeroInfo.CardType, (int)thisHeroInfo.CurLevel);
            headIcon.spriteName = HeroUIUtil.GetHeroHeadIconName(thisHeroInfo.HeroType);
            headFrame.spriteName = HeroUIUtil.GetHeadFrameSpriteName(thisHeroInfo.FrameID);
            label_privilege.text = "VIP" + thisHeroInfo.Privilege.ToString();
            // The badge is hidden at privilege 0, though its label text is still set.
            privilege.SetActive(thisHeroInfo.Privilege>0);

        }
        /// <summary>
        /// key1 is stored before RefreshUI runs because the switch reads it.
        /// </summary>
        public virtual void SetHeroInfo(PvpSimpleInfo hero,string key1="")
        {
            key = key1;
            thisHeroInfo = hero;
            RefreshUI();
        }
    }
}
