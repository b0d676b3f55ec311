using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.Skill;
using UnityEngine;

namespace IxdeZo.Role
{
    /// <summary>
    /// Keeps the buffs of all roles. Adding or losing a buff goes through RoleDataManager's
    /// OnGettingRoleBuff / OnLosingRoleBuff; timed buffs run out in Update and burn and bleed hurt
    /// their role once a second. It also runs the jewel triggers of a hit.
    /// </summary>
    public class RoleBuffManager : MonoSingleton<RoleBuffManager>
    {
        /// <summary>
        /// Jewel ids of the jewel skills a hit triggers: 1 cruelty (more damage to a wounded
        /// target), 2 bleed on crit, 3 shorter control, 4 attack first (more damage to an unhurt
        /// target), 5 stun on hit.
        /// </summary>
        private const int CrueltyJewel = 1;
        private const int AttackFirstJewel = 4;
        private const int HitStunJewel = 5;

        private List<RoleBuffData> buffs = new List<RoleBuffData>();

        /// <summary>
        /// When each role may cast each of its jewel hit skills again.
        /// </summary>
        private Dictionary<RoleCpt, Dictionary<int, float>> jewelSkillReadyTime = new Dictionary<RoleCpt, Dictionary<int, float>>();

        public RoleBuffData GetAnExistBuff(RoleBuffEffect effect, RoleCpt role)
        {
            return buffs.Find(b => b.BuffEffect == effect && b.BelongedRole == role);
        }

        /// <summary>
        /// A buff of the same effect already on the role is replaced, so buffs do not stack.
        /// </summary>
        public void AddABuff(RoleCpt target, RoleCpt source, RoleBuffEffect effect, bool hasLifeTime, float lifeTime, float value, int secondaryValue, RoleBehaviourFxEnum fx = RoleBehaviourFxEnum.None)
        {
            if (target.RoleData == null)
            {
                return;
            }
            RoleBuffData old = GetAnExistBuff(effect, target);
            if (old != null)
            {
                LoseABuff(old);
            }
            RoleBuffData buff = new RoleBuffData();
            buff.BelongedRole = target;
            buff.SourceRole = source;
            buff.BuffEffect = effect;
            buff.HasLifeTime = hasLifeTime;
            buff.LifeTime = lifeTime;
            buff.LifeTimer = 0;
            buff.BuffValue = value;
            buff.SecondaryBuffValue = secondaryValue;
            buff.BuffFx = fx;
            buff.TickTimer = 1f;
            buffs.Add(buff);
            RoleDataManager.Instance.OnGettingRoleBuff(buff);
            if (fx != RoleBehaviourFxEnum.None)
            {
                target.RoleFxCpt.TriggerEffect(fx, value);
            }
        }

        public void LoseABuff(RoleBuffData buff)
        {
            if (buffs.Remove(buff))
            {
                RoleDataManager.Instance.OnLosingRoleBuff(buff);
            }
        }

        public void LoseAllBuffs(RoleCpt role)
        {
            foreach (RoleBuffData buff in buffs.FindAll(b => b.BelongedRole == role))
            {
                LoseABuff(buff);
            }
            jewelSkillReadyTime.Remove(role);
        }

        public void Update()
        {
            foreach (RoleBuffData buff in new List<RoleBuffData>(buffs))
            {
                if (!buffs.Contains(buff))
                {
                    continue;
                }
                if (buff.BuffEffect == RoleBuffEffect.Burned || buff.BuffEffect == RoleBuffEffect.Gem_Bleed)
                {
                    buff.TickTimer -= Time.deltaTime;
                    if (buff.TickTimer <= 0)
                    {
                        buff.TickTimer += 1f;
                        if (buff.BelongedRole.RoleData.IsRoleAlive)
                        {
                            RoleDamageData damage = new RoleDamageData();
                            damage.DamageSource = buff.SourceRole;
                            damage.DamageType = buff.SourceRole.RoleData.Mydata.DamageType;
                            damage.DamageValue = buff.BuffValue;
                            RoleDataManager.Instance.DealDirectHurt(damage, buff.BelongedRole);
                        }
                    }
                }
                if (buff.HasLifeTime)
                {
                    buff.LifeTimer += Time.deltaTime;
                    if (buff.LifeTimer >= buff.LifeTime)
                    {
                        LoseABuff(buff);
                    }
                }
            }
        }

        /// <summary>
        /// The role's jewel skill of that jewel id, or null.
        /// </summary>
        public JewelSkillInfo GetAJewelInfo(int jewelId, RoleCpt role)
        {
            if (role.RoleData == null || role.RoleData.Mydata.MyJewelSkillList == null)
            {
                return null;
            }
            return role.RoleData.Mydata.MyJewelSkillList.Find(j => j.Id == jewelId);
        }

        /// <summary>
        /// Cruelty: more damage by FinalValue against a target below half HP.
        /// </summary>
        public float TriggerCruelty(RoleCpt from, RoleCpt to, float damage)
        {
            JewelSkillInfo jewel = GetAJewelInfo(CrueltyJewel, from);
            if (jewel != null && to.RoleData.CurHPRatio < 0.5f)
            {
                return damage * (1 + jewel.FinalValue);
            }
            return damage;
        }

        /// <summary>
        /// Attack first: more damage by FinalValue against a target still at full HP.
        /// </summary>
        public float TriggerAttackFirst(RoleCpt from, RoleCpt to, float damage)
        {
            JewelSkillInfo jewel = GetAJewelInfo(AttackFirstJewel, from);
            if (jewel != null && to.RoleData.CurHPRatio >= 1f)
            {
                return damage * (1 + jewel.FinalValue);
            }
            return damage;
        }

        /// <summary>
        /// A hit stuns the target for the jewel's SkillLastTime with the chance FinalValue.
        /// </summary>
        public void TriggerHitStun(RoleCpt from, RoleCpt to)
        {
            JewelSkillInfo jewel = GetAJewelInfo(HitStunJewel, from);
            if (jewel == null || !to.RoleData.IsRoleAlive || !from.CanTriggerStun() || Random.value >= jewel.FinalValue)
            {
                return;
            }
            float controlTime = 0f;
            if (GetAJewelInfo(3, to) != null)
            {
                controlTime = GetAJewelInfo(3, to).FinalValue;
            }
            AddABuff(to, from, RoleBuffEffect.Stuned, true, jewel.SkillLastTime * (1 - controlTime), 0, 0, RoleBehaviourFxEnum.Stuned);
            from.TriggerStun();
        }

        /// <summary>
        /// A hit casts each of the attacker's jewel skills (fog, light chain, star fall) whose
        /// cooldown is over on the target.
        /// </summary>
        public void TriggerJewelHitSkill(RoleCpt from, RoleCpt to)
        {
            if (from.RoleData == null || from.RoleData.Mydata.MyJewelSkillList == null || !to.RoleData.IsRoleAlive)
            {
                return;
            }
            foreach (JewelSkillInfo jewel in from.RoleData.Mydata.MyJewelSkillList)
            {
                if (jewel.SkillEffect != RoleSkillEffect.Gem_Fog && jewel.SkillEffect != RoleSkillEffect.Gem_LightChain && jewel.SkillEffect != RoleSkillEffect.Gem_StarFall)
                {
                    continue;
                }
                Dictionary<int, float> readyTimes;
                if (!jewelSkillReadyTime.TryGetValue(from, out readyTimes))
                {
                    readyTimes = new Dictionary<int, float>();
                    jewelSkillReadyTime.Add(from, readyTimes);
                }
                float readyTime;
                if (readyTimes.TryGetValue(jewel.Id, out readyTime) && Time.time < readyTime)
                {
                    continue;
                }
                readyTimes[jewel.Id] = Time.time + jewel.SkillCD;
                RoleSkillData skillData = new RoleSkillData();
                skillData.Init(jewel);
                RoleDataManager.Instance.ProcessSkillHit(new SkillMessage(jewel.SkillName, from, to, skillData, 0));
            }
        }

        /// <summary>
        /// After delay seconds the role is set back to full HP, so that raises of its max HP made
        /// just before count.
        /// </summary>
        public void TriggerRestoreToFull(RoleCpt role, float delay)
        {
            StartCoroutine(RestoreToFull(role, delay));
        }

        private IEnumerator RestoreToFull(RoleCpt role, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (role != null && role.RoleData != null && role.RoleData.IsRoleAlive)
            {
                role.RoleData.CurHPRatio = 1;
            }
        }
    }
}
