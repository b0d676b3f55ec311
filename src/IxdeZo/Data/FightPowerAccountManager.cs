/*
 * Keeps the current hero's fight power as five parts (attributes, skills, genius, pets, jewels)
 * and writes their sum to the hero's TotalPower. Changes arrive as keyed events from the
 * TotalPowerChangeEvent singleton. The key "RefreshAll" recomputes every part silently. Any other
 * key is parsed as a PowerChangeTriggerEnum name, so that only that part is recomputed. After a
 * partial refresh, text lines describing the power difference and each changed attribute go to
 * UserDataEventManager under "TotalPowerChange". The parts are shared state: a partial refresh
 * leaves the other parts at their last computed value, which is zero before any refresh.
 */
using IxdeZo.Data;
using FensaVel;
using System;
using System.Collections.Generic;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp]
    [Hotfix]
    public class FightPowerAccountManager : Singleton<FightPowerAccountManager>, IValueChangeEventListener
    {
        /// <summary>
        /// Fixed display order for attribute lines in the change text; a changed attribute not
        /// listed here never appears in the text.
        /// </summary>
        private readonly SLAttri[] SLAttriOrder = new SLAttri[]
        {
             SLAttri.HP,
             SLAttri.Hit,
             SLAttri.Dodge,
             SLAttri.AttackSpeed,
             SLAttri.Critical,
             SLAttri.Tenacity,
             SLAttri.PhyAttack,
             SLAttri.Armour,
             SLAttri.Arp,
             SLAttri.MagAttack,
             SLAttri.MagicRes,
             SLAttri.Mgp
        };


        /// <summary>
        /// 需要刷新的需要注册Total事件监听
        /// 更改更改后需要触发UIResponceOnValueChange
        /// </summary>
        public int PowerFromAttri { get; set; }
        public int PowerFromSkill { get; set; }
        public int PowerFromGenius { get; set; }
        public int PowerFromPet { get; set; }
        public int PowerFromJewel { get; set; }
        /// <summary>
        /// Subscribes this manager to the TotalPowerChangeEvent singleton, so its value changes are
        /// handled by UIResponceOnValueChange.
        /// </summary>
        public override void InitEventListener()
        {
            Register(Singleton<TotalPowerChangeEvent>.Instance);
        }

        /// <summary>
        /// Adds the handler to a multicast event, so registering the same event twice makes each
        /// change run the handler twice until a matching UnRegister.
        /// </summary>
        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        /// <summary>
        /// Only the key is used; oldValue and newValue are ignored.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (key == "RefreshAll")
            {
                RefreshAllPower();
                return;
            }
            // A key that is neither "RefreshAll" nor a PowerChangeTriggerEnum name makes
            // Enum.Parse throw ArgumentException. A numeric string parses even when it matches no
            // member; it then hits no switch case, and only the total is recomputed.
            PowerChangeTriggerEnum changeType = (PowerChangeTriggerEnum)Enum.Parse(typeof(PowerChangeTriggerEnum), key);
            TriggerRefreshPower(changeType);
        }


        /// <summary>
        /// 战力刷新
        /// </summary>
        private void RefreshAllPower()
        {
            // The hero's final attributes are updated before GetPoint reads them; otherwise
            // attribute power would come from the previous attributes.
            User.Me.CurHero.UpdateFinalAttribute();

            PowerFromAttri = Singleton<EquipManager>.Instance.GetPoint(User.Me.CurHero.FinalAttribute);
            PowerFromSkill = Singleton<SkillManager>.Instance.GetAllSkillFightPower();
            PowerFromGenius = Singleton<GeniusManager>.Instance.GetCurrentGeniusFightPower();
            PowerFromPet = Singleton<PetManager>.Instance.GetAllPetsFightPower();
            PowerFromJewel = Singleton<JewelManager>.Instance.GetFightPower();
            // A full refresh recomputes the total but builds no change text and raises no event.
            User.Me.CurHero.TotalPower = PowerFromAttri + PowerFromSkill + PowerFromGenius + PowerFromPet + PowerFromJewel;
        }

        /// <summary>
        /// Recomputes only the part named by type, then always recomputes the total from all five
        /// parts. A type with no case leaves changeList null, so nothing is announced.
        /// </summary>
        public void TriggerRefreshPower(PowerChangeTriggerEnum type)
        {
            List<string> changeList = null;
            int oldPower = 0;
            int curPower = 0;
            switch (type)
            {
                case PowerChangeTriggerEnum.Attri:
                    {
                        // FinalAttribute is read before UpdateFinalAttribute so that
                        // GetChangeDetail can compare the values from before and after the update.
                        var oldValue = User.Me.CurHero.FinalAttribute;

                        User.Me.CurHero.UpdateFinalAttribute();
                        var curValue = User.Me.CurHero.FinalAttribute;

                        // GetChangeDetail returns an empty list rather than null when attribute
                        // power is unchanged, so an empty list is still announced.
                        changeList = GetChangeDetail(oldValue, curValue);
                        PowerFromAttri = Singleton<EquipManager>.Instance.GetPoint(User.Me.CurHero.FinalAttribute);
                    }
                    break;
                // Skill and genius changes affect only their own power value. GetPointChange gives
                // a single power line, or null when the value is equal, which suppresses the
                // event.
                case PowerChangeTriggerEnum.Skill:
                    oldPower = PowerFromSkill;
                    PowerFromSkill = Singleton<SkillManager>.Instance.GetAllSkillFightPower();
                    curPower = PowerFromSkill;
                    changeList = GetPointChange(oldPower, curPower);
                    break;
                case PowerChangeTriggerEnum.Genius:
                    oldPower = PowerFromGenius;
                    PowerFromGenius = Singleton<GeniusManager>.Instance.GetCurrentGeniusFightPower();
                    curPower = PowerFromGenius;
                    changeList = GetPointChange(oldPower, curPower);
                    break;
                // Pet changes also move hero attributes, so attribute power is refreshed together
                // with pet power. The text reports the combined delta; e.g. attributes 100→110 and
                // pets 50→45 yield "+5".
                case PowerChangeTriggerEnum.Pet:
                    {
                        var oldValue = User.Me.CurHero.FinalAttribute;

                        User.Me.CurHero.UpdateFinalAttribute();
                        var curValue = User.Me.CurHero.FinalAttribute;

                        PowerFromAttri = Singleton<EquipManager>.Instance.GetPoint(User.Me.CurHero.FinalAttribute);

                        oldPower = PowerFromPet;

                        PowerFromPet = Singleton<PetManager>.Instance.GetAllPetsFightPower();
                        curPower = PowerFromPet;
                        changeList = GetPetChangeDetail(oldValue, curValue, oldPower, curPower);
                    }
                    break;
                // Jewels are handled like pets: attribute power and jewel power are both
                // refreshed, and their combined change is described through GetPetChangeDetail.
                case PowerChangeTriggerEnum.Jewel:
                    {
                        oldPower = PowerFromJewel;
                        var oldValue = User.Me.CurHero.FinalAttribute;

                        User.Me.CurHero.UpdateFinalAttribute();
                        var curValue = User.Me.CurHero.FinalAttribute;

                        PowerFromAttri = Singleton<EquipManager>.Instance.GetPoint(User.Me.CurHero.FinalAttribute);

                        PowerFromJewel = Singleton<JewelManager>.Instance.GetFightPower();
                        curPower = PowerFromJewel;
                        changeList = GetPetChangeDetail(oldValue, curValue, oldPower, curPower);
                    }
                    break;
            }

            // The total is rebuilt from the cached parts on every call, including for types that
            // matched no case.
            User.Me.CurHero.TotalPower = PowerFromAttri + PowerFromSkill + PowerFromGenius + PowerFromPet + PowerFromJewel;

            // changeList is null only for an unchanged skill or genius value, or for an unmatched
            // type.
            if (changeList != null)
            {
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, changeList, "TotalPowerChange");
            }
        }

        /// <summary>
        /// 获得角色属性变化描述
        /// </summary>
        private List<string> GetChangeDetail(SLAttribute lastValue, SLAttribute curValue)
        {
            // Builds the change text for attributes alone. It returns a power line first, then one
            // line per changed attribute in SLAttriOrder order, or an empty list when attribute
            // power did not change.
            var lastNonEmptyAttri = lastValue.GetNonEmptyAttriList();
            var curNonEmptyAttri = curValue.GetNonEmptyAttriList();

            var changedAttri = GetChangedAttriList(lastNonEmptyAttri, curNonEmptyAttri);

            int oldPower = Singleton<EquipManager>.Instance.GetPoint(lastValue);
            int curPower = Singleton<EquipManager>.Instance.GetPoint(curValue);

            // Powers are ints, so this passes for any nonzero difference. If power is unchanged,
            // attribute lines are dropped even when attributes differ.
            if (Math.Abs(curPower - oldPower) >= 1)
            {
                List<string> list = new List<string>();

                if (curPower - oldPower >= 1)
                {
                    // The bracketed hex codes are inline color tags: one for gains, another for
                    // losses.
                    string pointChange = FensaVel.UI.MMUIHelper.BuildString(Localization.Get("heroPower"), ":  [00FF00FF]+", (curPower - oldPower).ToString("0"));
                    list.Add(pointChange);
                }
                else
                {
                    // The difference is made positive and the minus sign is written explicitly.
                    string pointChange = FensaVel.UI.MMUIHelper.BuildString(Localization.Get("heroPower"), ":  [FF0000FF]-", (oldPower - curPower).ToString("0"));
                    list.Add(pointChange);
                }

                for (int i = 0; i < this.SLAttriOrder.Length; i++)
                {
                    SLAttri key = this.SLAttriOrder[i];
                    if (changedAttri.ContainsKey(key))
                    {
                        // Values come from GetChangedAttriList, so decreases are already negative
                        // here.
                        float change = changedAttri[key];
                        if (change > 0)
                        {
                            string attrChange = FensaVel.UI.MMUIHelper.BuildString(AttributeUIUtil.GetSLAttriString(key), ":  [00FF00FF]+", change.ToString("0"));
                            list.Add(attrChange);
                        }
                        else
                        {
                            // No sign is prefixed because a negative change already prints its own
                            // minus sign through ToString("0"), which rounds to a whole number.
                            string attrChange = FensaVel.UI.MMUIHelper.BuildString(AttributeUIUtil.GetSLAttriString(key), ":  [FF0000FF]", change.ToString("0"));
                            list.Add(attrChange);
                        }
                    }
                }

                return list;
            }

            return new List<string>();
        }


        /// <summary>
        /// Formats one power-difference line. Unlike the detail methods, it returns null when
        /// nothing changed; e.g. 120→150 gives a single "+30" line.
        /// </summary>
        private List<string> GetPointChange(int oldPower, int newPower)
        {
            List<string> list = new List<string>();

            if (newPower - oldPower >= 1)
            {
                string pointChange = FensaVel.UI.MMUIHelper.BuildString(Localization.Get("heroPower"), ":  [00FF00FF]+", (newPower - oldPower).ToString("0"));
                list.Add(pointChange);
            }
            else if (newPower - oldPower == 0)
            {
                return null;
            }
            else
            {
                string pointChange = FensaVel.UI.MMUIHelper.BuildString(Localization.Get("heroPower"), ":  [FF0000FF]-", (oldPower - newPower).ToString("0"));
                list.Add(pointChange);
            }

            return list;
        }


        /// <summary>
        /// Same text as GetChangeDetail, but the pet or jewel power passed in is added to attribute
        /// power on both sides. With GetPoint 200→190 and old/new 30→45, the header shows 230→235,
        /// i.e. "+5".
        /// </summary>
        private List<string> GetPetChangeDetail(SLAttribute lastValue, SLAttribute curValue, int oldPower, int newPower)
        {
            var lastNonEmptyAttri = lastValue.GetNonEmptyAttriList();
            var curNonEmptyAttri = curValue.GetNonEmptyAttriList();

            var changedAttri = GetChangedAttriList(lastNonEmptyAttri, curNonEmptyAttri);

            int lastPower = Singleton<EquipManager>.Instance.GetPoint(lastValue) + oldPower;
            int curPower = Singleton<EquipManager>.Instance.GetPoint(curValue) + newPower;

            if (Math.Abs(curPower - lastPower) >= 1)
            {
                List<string> list = new List<string>();

                if (curPower - lastPower >= 1)
                {
                    string pointChange = FensaVel.UI.MMUIHelper.BuildString(Localization.Get("heroPower"), ":  [00FF00FF]+", (curPower - lastPower).ToString("0"));
                    list.Add(pointChange);
                }
                else
                {
                    string pointChange = FensaVel.UI.MMUIHelper.BuildString(Localization.Get("heroPower"), ":  [FF0000FF]-", (lastPower - curPower).ToString("0"));
                    list.Add(pointChange);
                }

                for (int i = 0; i < this.SLAttriOrder.Length; i++)
                {
                    SLAttri key = this.SLAttriOrder[i];
                    if (changedAttri.ContainsKey(key))
                    {
                        float change = changedAttri[key];
                        if (change > 0)
                        {
                            string attrChange = FensaVel.UI.MMUIHelper.BuildString(AttributeUIUtil.GetSLAttriString(key), ":  [00FF00FF]+", change.ToString("0"));
                            list.Add(attrChange);
                        }
                        else
                        {
                            string attrChange = FensaVel.UI.MMUIHelper.BuildString(AttributeUIUtil.GetSLAttriString(key), ":  [FF0000FF]", change.ToString("0"));
                            list.Add(attrChange);
                        }
                    }
                }

                return list;
            }

            return new List<string>();
        }

        /// <summary>
        /// 比较两个属性变化
        /// </summary>
        private Dictionary<SLAttri, float> GetLoweredAttriList(Dictionary<SLAttri, float> last, Dictionary<SLAttri, float> cur)
        {
            var result = new Dictionary<SLAttri, float>();
            foreach (var kv in last)
            {
                var key = kv.Key;
                var lastValue = kv.Value;

                // These two checks are mutually exclusive; each key yields at most one entry.
                if (!cur.ContainsKey(key))
                {
                    result.Add(key, -lastValue);
                }

                if (cur.ContainsKey(key))
                {
                    if (cur[key] < lastValue && (lastValue - cur[key]) >= 1)
                    {
                        result.Add(key, cur[key] - lastValue);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Collects attributes that rose. A key new in cur is reported with its full value,
        /// whatever its size. A key present in both counts only if it rose by at least 1.
        /// </summary>
        private Dictionary<SLAttri, float> GetRisedAttriList(Dictionary<SLAttri, float> last, Dictionary<SLAttri, float> cur)
        {
            var result = new Dictionary<SLAttri, float>();
            foreach (var kv in cur)
            {
                var key = kv.Key;
                var curValue = kv.Value;

                if (!last.ContainsKey(key))
                {
                    result.Add(key, curValue);
                }

                if (last.ContainsKey(key))
                {
                    if ((curValue - last[key]) >= 1)
                    {
                        result.Add(key, curValue - last[key]);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Merges both results into the lowered dictionary. No key can appear in both, so Add
        /// cannot hit a duplicate. A key absent from cur appears only in lowered, and one absent
        /// from last only in rised. A key in both would need to both fall and rise.
        /// </summary>
        private Dictionary<SLAttri, float> GetChangedAttriList(Dictionary<SLAttri, float> last, Dictionary<SLAttri, float> cur)
        {
            var lowered = GetLoweredAttriList(last, cur);
            var rised = GetRisedAttriList(last, cur);

            foreach (var kv in rised)
            {
                lowered.Add(kv.Key, kv.Value);
            }
            return lowered;
        }
    }
}
