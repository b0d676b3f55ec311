/*
 * Lets the player spend attribute points on the current hero and previews the resulting stats
 * before they are saved. LoadContent finds every label, attribute item, button and hero model by
 * child name. OnInitialize wires the three buttons and subscribes to the user data event manager,
 * and OnDestroy removes that subscription. Each time the window opens, it shows the model for the
 * hero's ID and redraws from User.Me.CurHero. The save and recommend buttons only call into the
 * hero, and the display updates when the event manager raises one of five keys while the window is
 * active.
 */
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
using System.Collections;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Acts as its own listener: Register and UnRegister attach UIResponceOnValueChange to any
    /// IValueChangeEvent source passed in.
    /// </summary>
    public class AddAttriWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        #region UI变量
        //左边UI
        UILabel label_hp;                //生命值
        UILabel label_hit;               //命中率
        UILabel label_dodge;             //闪避率
        UILabel label_atkSpd;            //攻速
        UILabel label_critical;          //暴击率
        UILabel label_tenacity;          //韧性
        //右边UI
        UILabel label_phyAtk;            //物理攻击力
        UILabel label_armour;            //物防
        UILabel label_arp;               //物穿
        UILabel label_magAtk;            //魔攻
        UILabel label_magRes;            //魔抗
        UILabel label_mgp;               //魔穿
        //中心
        AddAttriItemUI strength;         //力量
        AddAttriItemUI intelligence;     //智力
        AddAttriItemUI stamina;          //体力
        AddAttriItemUI agility;          //敏捷
        AddAttriItemUI spirit;           //精神
        AddAttriItemUI luck;             //幸运
        //底部按钮
        GameObject btn_back;             //返回
        GameObject btn_save;             //保存
        GameObject btn_recom;            //推荐加点
        UILabel label_leftAttri;         //剩余点数
        //中间角色模型

        GameObject model_hero1;
        GameObject model_hero2;
        GameObject model_hero3;
        GameObject model_hero4;
        #endregion

        #region 加载控件
        /// <summary>
        /// Every lookup goes by child name under a container node, so each string here must match a
        /// node in the window's hierarchy.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            //左边UI
            GameObject left = MMUIHelper.FindDeepChild(gameObject, "lBg").gameObject;
            label_hp = MMUIHelper.FindDeepChild<UILabel>(left, "label_hp");
            label_hit = MMUIHelper.FindDeepChild<UILabel>(left, "label_hit");
            label_dodge = MMUIHelper.FindDeepChild<UILabel>(left, "label_dodge");
            label_atkSpd = MMUIHelper.FindDeepChild<UILabel>(left, "label_atkSpd");
            label_critical = MMUIHelper.FindDeepChild<UILabel>(left, "label_critical");
            label_tenacity = MMUIHelper.FindDeepChild<UILabel>(left, "label_tenacity");
            //右边UI
            GameObject right = MMUIHelper.FindDeepChild(gameObject, "rBg").gameObject;
            label_phyAtk = MMUIHelper.FindDeepChild<UILabel>(right, "label_phyAtk");
            label_armour = MMUIHelper.FindDeepChild<UILabel>(right, "label_armour");
            label_arp = MMUIHelper.FindDeepChild<UILabel>(right, "label_arp");
            label_magAtk = MMUIHelper.FindDeepChild<UILabel>(right, "label_magAtk");
            label_magRes = MMUIHelper.FindDeepChild<UILabel>(right, "label_magRes");
            label_mgp = MMUIHelper.FindDeepChild<UILabel>(right, "label_mgp");
            //中心
            GameObject center = MMUIHelper.FindDeepChild(gameObject, "contentBg").gameObject;
            strength = MMUIHelper.FindDeepChild<AddAttriItemUI>(center, "strength");
            intelligence = MMUIHelper.FindDeepChild<AddAttriItemUI>(center, "intelligence");
            stamina = MMUIHelper.FindDeepChild<AddAttriItemUI>(center, "stamina");
            agility = MMUIHelper.FindDeepChild<AddAttriItemUI>(center, "agility");
            spirit = MMUIHelper.FindDeepChild<AddAttriItemUI>(center, "spirit");
            luck = MMUIHelper.FindDeepChild<AddAttriItemUI>(center, "luck");
            // The bottom container holds both the three buttons and the remaining-points label.
            GameObject bottom = MMUIHelper.FindDeepChild(gameObject, "BottomButton").gameObject;
            //底部按钮
            btn_back = MMUIHelper.FindDeepChild(bottom, "btn_back").gameObject;
            btn_save = MMUIHelper.FindDeepChild(bottom, "btn_save").gameObject;
            btn_recom = MMUIHelper.FindDeepChild(bottom, "btn_recom").gameObject;

            label_leftAttri = MMUIHelper.FindDeepChild<UILabel>(bottom, "label_leftAttri");

            //中间角色模型
            GameObject centerModel = MMUIHelper.FindDeepChild(gameObject, "HeroModelBg").gameObject;
            model_hero1 = MMUIHelper.FindDeepChild(centerModel, "Hero_1").gameObject;
            model_hero2 = MMUIHelper.FindDeepChild(centerModel, "Hero_2").gameObject;
            model_hero3 = MMUIHelper.FindDeepChild(centerModel, "Hero_3").gameObject;
            model_hero4 = MMUIHelper.FindDeepChild(centerModel, "Hero_4").gameObject;

        }
        #endregion

        #region 初始化
        /// <summary>
        /// onClick is assigned with "=", so each button keeps only the handler set here. It relies
        /// on LoadContent having already filled the button fields.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_back).onClick = BackToLastPage;
            UIEventListener.Get(btn_save).onClick = SaveAttri;
            UIEventListener.Get(btn_recom).onClick = RecomAttri;
            // Paired with UnRegister in OnDestroy, so the event manager drops its reference to
            // this window once it is destroyed.
            Register(Singleton<UserDataEventManager>.Instance);
        }
        #endregion

        #region 打开
        /// <summary>
        /// Sets up the model first, then redraws. Hero data is read fresh on every open rather than
        /// cached from an earlier one.
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            //根据职业设置角色模型
            SetModelUI();
            // 刷新界面
            RefreshUI();
        }
        #endregion

        #region 销毁
        public override void OnDestroy()
        {
            base.OnDestroy();
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }


        #endregion

        #region UI刷新函数
        /// <summary>
        /// 根据数据刷新UI
        /// </summary>
        private void RefreshUI()
        {
            // Saved totals and pending gains are read separately. The labels show their sum, with
            // the pending part repeated in green.
            var finalAttr = User.Me.CurHero.FinalAttribute;
            // Unsaved points are converted into the same derived stats through GetSLAttri, using
            // the hero's type, so they can be added field by field.
            var unsavedAttr = User.Me.CurHero.UnSavedAttribute.GetSLAttri(User.Me.CurHero.HeroType);

            //左边UI
            label_hp.text = (finalAttr.HP + unsavedAttr.HP).ToString("0");             //生命值
            label_hit.text = (finalAttr.Hit + unsavedAttr.Hit).ToString("0");             //命中率
            label_dodge.text = (finalAttr.Dodge + unsavedAttr.Dodge).ToString("0");          //闪避率
            // Attack speed is attacks per second, taken only from AttackInterval with no unsaved
            // part added. An interval of 0.8 shows "1.25". The green suffix below still uses
            // unsavedAttr.AttackSpeed.
            label_atkSpd.text = (1.0f / User.Me.CurHero.AttackInterval).ToString("0.00");         //攻速
            label_critical.text = (finalAttr.Critical + unsavedAttr.Critical).ToString("0");       //暴击率
            label_tenacity.text = (finalAttr.Tenacity + unsavedAttr.Tenacity).ToString("0");       //韧性
            //右边UI
            label_phyAtk.text = (finalAttr.PhyAttack + unsavedAttr.PhyAttack).ToString("0");         //物理攻击力
            label_armour.text = (finalAttr.Armour + unsavedAttr.Armour).ToString("0");              //物防
            label_arp.text = (finalAttr.Arp + unsavedAttr.Arp).ToString("0");                  //物穿
            label_magAtk.text = (finalAttr.MagAttack + unsavedAttr.MagAttack).ToString("0");         //魔攻
            label_magRes.text = (finalAttr.MagicRes + unsavedAttr.MagicRes).ToString("0");         //魔抗
            label_mgp.text = (finalAttr.Mgp + unsavedAttr.Mgp).ToString("0");                 //魔穿

            // These calls must follow the text assignments above, because SetBonusTextColor
            // appends to whatever text the label already holds.
            SetBonusTextColor(label_hp, unsavedAttr.HP);                            //生命值
            SetBonusTextColor(label_hit, unsavedAttr.Hit);                           //命中率
            SetBonusTextColor(label_dodge, unsavedAttr.Dodge);                        //闪避率
            SetBonusTextColor(label_atkSpd, unsavedAttr.AttackSpeed);                      //攻速
            SetBonusTextColor(label_critical, unsavedAttr.Critical);                     //暴击率
            SetBonusTextColor(label_tenacity, unsavedAttr.Tenacity);                     //韧性
            SetBonusTextColor(label_phyAtk, unsavedAttr.PhyAttack);                      //物理攻击力
            SetBonusTextColor(label_armour, unsavedAttr.Armour);                       //物防
            SetBonusTextColor(label_arp, unsavedAttr.Arp);                          //物穿
            SetBonusTextColor(label_magAtk, unsavedAttr.MagAttack);                      //魔攻
            SetBonusTextColor(label_magRes, unsavedAttr.MagicRes);                      //魔抗
            SetBonusTextColor(label_mgp, unsavedAttr.Mgp);                          //魔穿

            // Each centre item is told which primary attribute it represents and fills itself from
            // that.
            strength.SetAttri(FLAttri.Strength);
            intelligence.SetAttri(FLAttri.Intelligence);
            stamina.SetAttri(FLAttri.Stamina);
            agility.SetAttri(FLAttri.Agility);
            spirit.SetAttri(FLAttri.Spirit);
            luck.SetAttri(FLAttri.Luck);

            label_leftAttri.text = User.Me.CurHero.LeftAttribute.ToString();
            // With no points left and none pending, there is nothing to save or recommend, so both
            // buttons are hidden. Otherwise recommend stays visible and save appears only while
            // pending points exist. For example, 5 left and 0 pending hides save but shows
            // recommend.
            if (User.Me.CurHero.LeftAttribute == 0 && User.Me.CurHero.UnSavedAttriNum == 0)
            {
                btn_save.SetActive(false);
                btn_recom.SetActive(false);
            }
            else
            {
                btn_save.SetActive(User.Me.CurHero.UnSavedAttriNum != 0);
                btn_recom.SetActive(true);
            }
        }

        /// <summary>
        /// Adds a green "+value" suffix using NGUI colour markup only for positive bonuses. Label
        /// "120" with value 15 becomes "120[00FF00FF]+15[-]", which displays as 120 followed by a
        /// green +15. Zero or negative values leave the text as it was.
        /// </summary>
        private void SetBonusTextColor(UILabel label, float value)
        {
            if (value > 0)
            {
                label.text = MMUIHelper.BuildString(label.text, "[00FF00FF]+", value, "[-]");
            }
            else
            {
                label.text = label.text;
            }
        }

        /// <summary>
        /// Hides all four models so that none from a previous hero stays visible. It then shows and
        /// re-dresses the one matching the hero ID. An ID outside 1 to 4 leaves every model hidden.
        /// </summary>
        private void SetModelUI()
        {
            model_hero1.SetActive(false);
            model_hero2.SetActive(false);
            model_hero3.SetActive(false);
            model_hero4.SetActive(false);
            switch (User.Me.CurHero.ID)
            {
                case 1:
                    model_hero1.SetActive(true);
                    // The fashion refresh runs after SetActive(true), so it is applied to a model
                    // that is already shown.
                    Singleton<FashionManager>.Instance.RefreshRoleFashion(model_hero1.GetComponent<Fashion.FashionCpt>());
                    break;
                case 2:
                    model_hero2.SetActive(true);
                    Singleton<FashionManager>.Instance.RefreshRoleFashion(model_hero2.GetComponent<Fashion.FashionCpt>());
                    break;
                case 3:
                    model_hero3.SetActive(true);
                    Singleton<FashionManager>.Instance.RefreshRoleFashion(model_hero3.GetComponent<Fashion.FashionCpt>());
                    break;
                case 4:
                    model_hero4.SetActive(true);
                    Singleton<FashionManager>.Instance.RefreshRoleFashion(model_hero4.GetComponent<Fashion.FashionCpt>());
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region 事件监听

        #region 事件监听接口
        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        /// <summary>
        /// oldValue and newValue are not read; only the key decides whether to redraw. activeSelf
        /// checks this object's own flag, so a hidden window skips the work and picks up current
        /// data in OnWindowOpen instead.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (gameObject.activeSelf == true)
            {
                // Any key not listed here is ignored by this window.
                if (key == "AddAttri" || key == "MinusAttri" || key == "LevelUp" || key == "ConfirmUnsavedAttri" || key == "RecomAddAttri")
                {
                    RefreshUI();
                }
            }
        }
        #endregion

        /// <summary>
        /// Does not redraw by itself. The labels change only if confirming leads to an event with
        /// key "ConfirmUnsavedAttri" while the window is active.
        /// </summary>
        private void SaveAttri(GameObject button)
        {
            User.Me.CurHero.ConfirmUnsavedAttri();
        }

        /// <summary>
        /// Opens the hero detail window by name. Pending points are not confirmed by this handler.
        /// </summary>
        private void BackToLastPage(GameObject button)
        {
            Singleton<MMUIManager>.Instance.OpenWindow("HeroDetailWindow");
        }

        /// <summary>
        /// As with saving, the display updates only through a "RecomAddAttri" event, not by a
        /// direct RefreshUI call.
        /// </summary>
        private void RecomAttri(GameObject button)
        {
            User.Me.CurHero.RecomAddAttri();
        }
        #endregion
    }
}
