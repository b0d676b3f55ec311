/*
 * Arena page that shows three challengers, the player's own arena card and the rank rewards. Awake
 * finds the child slots and wires the record and rule buttons. RefreshUI copies the first three
 * entries of the PVP manager's opponent list into the challenger slots. It also builds a summary
 * of the current hero for the player's own card and prints the two reward amounts.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;
// ReSharper disable once CheckNamespace
namespace IxdeZo.UI
{
    public class ArenaPageUI : MonoBehaviour
    {
        private GameObject Opponent1;
        private GameObject Opponent2;
        private GameObject Opponent3;
        private GameObject MyInfo; 
        private GameObject btn_record;
        private GameObject btn_rule;
        private UILabel label_rewardHonour;
        private UILabel label_rewardDiamond;
        // Use this for initialization
        void Awake()
        {
            LoadContent();
            // Must follow LoadContent, which assigns the button objects these handlers attach to.
            UIEventListener.Get(btn_record).onClick = OpenRecordPage;
            UIEventListener.Get(btn_rule).onClick = o => Singleton<MMUIManager>.Instance.OpenWindow("pvprulePopup");
        }
        void LoadContent()
        {
            Opponent1 = MMUIHelper.FindDeepChild(gameObject, "playerInfoItem1").gameObject;
            Opponent2 = MMUIHelper.FindDeepChild(gameObject, "playerInfoItem2").gameObject;
            Opponent3 = MMUIHelper.FindDeepChild(gameObject, "playerInfoItem3").gameObject;
            MyInfo = MMUIHelper.FindDeepChild(gameObject, "myInfoItem").gameObject;
            btn_record = MMUIHelper.FindDeepChild(gameObject, "btn_record").gameObject;
            btn_rule = MMUIHelper.FindDeepChild(gameObject, "btn_rule").gameObject;

            label_rewardDiamond = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rewardDiamond");
            label_rewardHonour = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rewardHonour");
        }
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void RefreshUI()
        {

            HeroInfo me = User.Me.CurHero;

            // Assembles the player's own entry from the current hero and from the month card,
            // privilege and upgrade managers; the month card type is shifted down by one before it
            // is stored.
            PvpSimpleInfo  myInfo = new PvpSimpleInfo(me.HeroUUID, User.Me.CurHero.TotalPower, me.UserHeroName, me.HeroType,
                (int)me.CurLevel, me.CurrentPvpRank, (int)Singleton<MonthCardManager>.Instance.CurrentUserType - 1, (int)Singleton<PrivilegeManager>.Instance.UserPrivilege, (int)Singleton<UpgradeManager>.Instance.currentLevel,0,0);
            // Needs at least three entries in OpponentList; each slot's SetHeroInfo redraws that
            // slot immediately.
            Opponent1.GetComponent<OpponentInfoItem>().SetHeroInfo(Singleton<PvpManager>.Instance.OpponentList[0]);
            Opponent2.GetComponent<OpponentInfoItem>().SetHeroInfo(Singleton<PvpManager>.Instance.OpponentList[1]);
            Opponent3.GetComponent<OpponentInfoItem>().SetHeroInfo(Singleton<PvpManager>.Instance.OpponentList[2]);
            MyInfo.GetComponent<MyPvpItem>().SetHeroInfo(myInfo);
            label_rewardDiamond.text = Singleton<PvpManager>.Instance.RankRewardDiamond.ToString();
            label_rewardHonour.text = Singleton<PvpManager>.Instance.RankReawerdHonour.ToString();


        }

        /// <summary>
        /// Only asks the PVP manager for the record; the clicked button object is not used.
        /// </summary>
        public void OpenRecordPage(GameObject btn)
        {
            Singleton<PvpManager>.Instance.GetPvpRecord();
        }
    }
}
