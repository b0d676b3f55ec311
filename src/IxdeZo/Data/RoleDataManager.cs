/*
 * Resolves combat for roles: basic hits and skill hits become HP changes, buffs and auras change
 * ratio fields on RoleData, and RoleData instances are built with game-mode scaling for each kind
 * of encounter. HP is held in CurHPRatio as a fraction of the effective max HP, which is MaxHP ×
 * GameModeMaxHPRatio × CurMaxHPRatio, so every damage and heal amount is divided by that product.
 * A basic attack goes ProcessHit → IsHitDodged → ProcessHitDamage, which chains counter damage,
 * leech healing and splash through DealDirectHurt and DealHealWithAmount. A skill hit goes
 * ProcessSkillHit → StartSkillHit coroutine → ProcessSkillDamage plus effect-specific buffs. Every
 * damage path except ProcessSkillAntiDamage sends a living role whose ratio reaches zero or below
 * to DealRoleDie. InitRoleDataLogic must run before any Give method that reads HeroDataLogic or
 * MonsterDataLogic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.DataInterface;
using IxdeZo.Role;
using IxdeZo.Skill;
using XLua;
using UnityEngine;

namespace IxdeZo.Data
{
    /// <summary>
    /// The XLua attributes mark the class for Lua hotfix patching and binding generation. Being a
    /// MonoBehaviour-based singleton is what lets ProcessSkillHit start coroutines on it.
    /// </summary>
    [Hotfix(XLua.HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class RoleDataManager : MonoSingleton<RoleDataManager>, IRoleManagerLogic
    {
        /// <summary>
        /// Static, so it is shared by every instance; it stays null until GiveMeAHero assigns the
        /// hero it builds.
        /// </summary>
        public static RoleData Me;
        /// <summary>
        /// Supplies base data for the own hero and for friend heroes.
        /// </summary>
        public IRoleHeroDataLogic HeroDataLogic;
        /// <summary>
        /// Supplies base data for creeps, bosses, PVP enemies and the special monster kinds.
        /// </summary>
        public IRoleMonsterDataLogic MonsterDataLogic;

        /// <summary>
        /// Must be called before any Give method that reads these fields, otherwise that call hits
        /// a null field and throws.
        /// </summary>
        public void InitRoleDataLogic(IRoleHeroDataLogic hLogic, IRoleMonsterDataLogic mLogic)
        {
            HeroDataLogic = hLogic;
            MonsterDataLogic = mLogic;
        }

        /// <summary>
        /// Wraps the base data in a new RoleData and leaves the game-mode ratios at whatever the
        /// RoleData constructor sets.
        /// </summary>
        public IRoleBehaviorData InitializeARoleData(IRoleData newData)
        {
            RoleData result = new RoleData(newData);
            return result;
        }

        /// <summary>
        /// The difference of scaled crit and scaled tenacity is divided by the crit level
        /// coefficient of the target's level. Example: source crit 5000 × 1.0, target tenacity 1000
        /// × 1.0, target level 20 gives coefficient 4000 + 10 × 500 = 9000, so the chance is 4000 /
        /// 9000 ≈ 0.444 before ExtraCritChance is added.
        /// </summary>
        public float GetCritChance(RoleCpt source, RoleCpt target){
			float myCrit = source.RoleData.Mydata.Crit * source.RoleData.CritValueRatio;
			float myTenacity = target.RoleData.Mydata.Tenacity * target.RoleData.TenacityValueRatio;
			float critChance = (myCrit - myTenacity) / CalculateCritLevelCoefficient(target.RoleData.Mydata.RoleLevel);
			critChance += source.RoleData.ExtraCritChance;
            // The result is kept in the range 0 to 0.6, so a negative difference yields 0 and no
            // bonus pushes the chance past 60%.
            if(critChance < 0){
                critChance = 0;
            }
            if(critChance > 0.6f){
                critChance = 0.6f;
            }
			return critChance;
		}

        /// <summary>
        /// Turns a flat heal into the HP fraction: 600 healing on 10000 × 1.2 × 1.0 = 12000
        /// effective max HP adds 0.05. The ratio is capped at 1, yet the heal effect still shows
        /// the full HealAmount even when part of it was capped away.
        /// </summary>
        public void DealHealWithAmount(RoleHealData healData, RoleCpt targetUnit){
			targetUnit.RoleData.CurHPRatio += healData.HealAmount / (targetUnit.RoleData.Mydata.MaxHP*targetUnit.RoleData.GameModeMaxHPRatio*targetUnit.RoleData.CurMaxHPRatio);
			if(targetUnit.RoleData.CurHPRatio > 1){
				targetUnit.RoleData.CurHPRatio = 1;
			}
			targetUnit.RoleFxCpt.TriggerEffect(RoleBehaviourFxEnum.Heal, healData.HealAmount);
		}

		/// <summary>
		/// Same HP update and cap as DealHealWithAmount, but no heal effect is triggered;
		/// RebornAndRestoreAllHP heals through this one.
		/// </summary>
		public void DealHealWithAmountNoLabel(RoleHealData healData, RoleCpt targetUnit){
			targetUnit.RoleData.CurHPRatio += healData.HealAmount / (targetUnit.RoleData.Mydata.MaxHP*targetUnit.RoleData.GameModeMaxHPRatio*targetUnit.RoleData.CurMaxHPRatio);
			if(targetUnit.RoleData.CurHPRatio > 1){
				targetUnit.RoleData.CurHPRatio = 1;
			}
		}

        /// <summary>
        /// Applies flat damage with no dodge, mitigation or crit step. The value is scaled by the
        /// source's SkillDamageRatio and the target's SkillHurtRatio and then turned into an HP
        /// fraction; splash and counter damage both reach their targets through here.
        /// </summary>
        public void DealDirectHurt(RoleDamageData damageData, RoleCpt targetUnit){
            // A role under fake death, as set by the reborn branch of DealRoleDie, takes nothing
            // from this call.
            if(targetUnit.RoleData.IsUnderFakeDead){
                return;
            }
			float damage = damageData.DamageValue*damageData.DamageSource.RoleData.SkillDamageRatio*targetUnit.RoleData.SkillHurtRatio;
			targetUnit.RoleData.CurHPRatio -= damage/(targetUnit.RoleData.Mydata.MaxHP*targetUnit.RoleData.GameModeMaxHPRatio*targetUnit.RoleData.CurMaxHPRatio);
            CombatLog newLog = new CombatLog();
            newLog.SourceRole = damageData.DamageSource;
            newLog.TargetRole = targetUnit;
            // The log records the unscaled DamageValue, while the hit effect below shows the
            // scaled damage.
            newLog.DamageValue = damageData.DamageValue;
            // Only logs whose source is a Hero are published to the stage event manager.
            if(newLog.SourceRole is IxdeZo.Role.Hero){
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, newLog, "NewCombatLog");
            }
            targetUnit.RoleFxCpt.TriggerEffect(RoleBehaviourFxEnum.NormalHited, damage);

			// The IsRoleAlive test keeps a role that is already dead from going through
			// DealRoleDie again on later hits.
			if(targetUnit.RoleData.CurHPRatio <= 0 && targetUnit.RoleData.IsRoleAlive){
				DealRoleDie(damageData.DamageSource, targetUnit);
			}
		}

        /// <summary>
        /// Decides what happens when a living role's HP ratio falls to zero or below. A reborn or
        /// last-fight buff keeps the role alive and returns early. Without them, golem and brood
        /// buffs can each summon before the role is marked dead. killerRole is not read here.
        /// </summary>
        public void DealRoleDie(RoleCpt killerRole, RoleCpt dieRole){
            // RebornReady keeps the role alive at 3% HP and starts a 2-second fake death, during
            // which the damage paths here skip it.
            if(RoleBuffManager.Instance.GetAnExistBuff(RoleBuffEffect.RebornReady, dieRole)!=null){
                dieRole.RoleData.CurHPRatio = 0.03f;
                dieRole.TriggerFakeDead(2f);
                return;
            }
            else if(RoleBuffManager.Instance.GetAnExistBuff(RoleBuffEffect.LastFight, dieRole)!=null){
                // LastFight raises LifeTimer to LifeTime − BuffValue when it is below that, and
                // plays the effect only in that case. Example: LifeTime 10 and BuffValue 3 move a
                // LifeTimer of 5 up to 7, while a LifeTimer of 8 is left alone.
                if(RoleBuffManager.Instance.GetAnExistBuff(RoleBuffEffect.LastFight, dieRole).LifeTimer
                    < RoleBuffManager.Instance.GetAnExistBuff(RoleBuffEffect.LastFight, dieRole).LifeTime
                        -RoleBuffManager.Instance.GetAnExistBuff(RoleBuffEffect.LastFight, dieRole).BuffValue){
                   RoleBuffManager.Instance.GetAnExistBuff(RoleBuffEffect.LastFight, dieRole).LifeTimer
                        = RoleBuffManager.Instance.GetAnExistBuff(RoleBuffEffect.LastFight, dieRole).LifeTime
                            -RoleBuffManager.Instance.GetAnExistBuff(RoleBuffEffect.LastFight, dieRole).BuffValue;
                    dieRole.RoleFxCpt.TriggerEffect(RoleBehaviourFxEnum.Monster_LastFight, 0);
                } 
                // Whether or not the timer moved, HP is held at 3% and the role stays alive, so
                // while LastFight exists every lethal hit ends here.
                dieRole.RoleData.CurHPRatio = 0.03f;
                return;
            }
            // Unlike the branches above, the golem and brood branches do not return, so the role
            // still dies after summoning.
            if(RoleBuffManager.Instance.GetAnExistBuff(RoleBuffEffect.GolemReady, dieRole)!=null){
                float anr = RoleBuffManager.Instance.GetAnExistBuff(RoleBuffEffect.GolemReady, dieRole).BuffValue;
                dieRole.RoleFxCpt.TriggerEffect(RoleBehaviourFxEnum.Monster_Golem, 0);
                // Summons two with the buff's BuffValue passed along.
                RoleSkillAndTalentManager.Instance.TriggerGolemSummon(2, dieRole, anr);
                // Removing the buff makes this death consume it.
                RoleBuffManager.Instance.LoseABuff(RoleBuffManager.Instance.GetAnExistBuff(RoleBuffEffect.GolemReady, dieRole));
            }
            // Can fire on the same death as the golem branch; it summons ten.
            if(RoleBuffManager.Instance.GetAnExistBuff(RoleBuffEffect.BroodReady, dieRole)!=null){
                dieRole.RoleFxCpt.TriggerEffect(RoleBehaviourFxEnum.Monster_Brood, 0);
                RoleSkillAndTalentManager.Instance.TriggerBroodSummon(10, dieRole);
                RoleBuffManager.Instance.LoseABuff(RoleBuffManager.Instance.GetAnExistBuff(RoleBuffEffect.BroodReady, dieRole));
            }
            // Reached only when neither the reborn nor the last-fight branch intercepted the
            // death.
            dieRole.RoleData.IsRoleAlive = false;
		}

        /// <summary>
        /// Heals by the full effective max HP from no less than zero, which the cap turns into
        /// exactly 100%. It then marks the role alive again.
        /// </summary>
        public void RebornAndRestoreAllHP(RoleCpt role){
            if(role.RoleData.CurHPRatio < 0){
                role.RoleData.CurHPRatio = 0;
            }
            RoleHealData healDataRevive = new RoleHealData();
            healDataRevive.HealAmount = role.RoleData.Mydata.MaxHP*role.RoleData.GameModeMaxHPRatio*role.RoleData.CurMaxHPRatio;
            healDataRevive.HealSource = role;
            DealHealWithAmountNoLabel(healDataRevive, role);
            role.RoleData.IsRoleAlive = true;
        }

		/// <summary>
		/// Dodge uses the same shape as mitigation: effective dodge over effective dodge plus the
		/// level coefficient. Example: dodge 2000 × 1.0 minus hit 1000 × 1.0 gives 1000, and at
		/// target level 10 the coefficient is 1600, so dodgeValue is 1000 / 2600 ≈ 0.385.
		/// </summary>
		private bool IsHitDodged(HitMessage hitMessage){
            float gameDodge = hitMessage.RoleTo.RoleData.Mydata.Dodge * hitMessage.RoleTo.RoleData.DodgeValueRatio - hitMessage.RoleFrom.RoleData.Mydata.Hit * hitMessage.RoleFrom.RoleData.HitValueRatio;
            if(gameDodge < 0){
                gameDodge = 0;
            }
			float dodgeValue = gameDodge / (gameDodge + CalculateLevelCoefficient(hitMessage.RoleTo.RoleData.Mydata.RoleLevel));

			// Probabilities become integer thresholds out of 10000; the cast truncates, so 0.38461
			// becomes 3846.
			int dodgeProb = (int)(dodgeValue * 10000.0f);
			float missProb = hitMessage.RoleFrom.RoleData.AttackMissRatio;
			int missMissProb = (int)(missProb * 10000.0f);

            // Random.Range with int bounds excludes the maximum, so each roll is 0 to 10000
            // inclusive, and a threshold p matches p + 1 of the 10001 outcomes. Dodge and the
            // attacker's miss ratio use separate rolls, and either one succeeding makes the hit
            // miss.
            return (UnityEngine.Random.Range(0, 10000 + 1) <= dodgeProb || UnityEngine.Random.Range(0, 10000 + 1) <= missMissProb);
		}

		/// <summary>
		/// A miss only plays the miss effect; no HP, log or follow-up effect is touched.
		/// </summary>
		private void ProcessDodge(HitMessage hitMessage){
            hitMessage.RoleTo.RoleFxCpt.TriggerEffect(RoleBehaviourFxEnum.HitMiss, 0);
		}

        /// <summary>
        /// Pipeline for a landed basic attack: base attack, optional crit with bleed, armour or
        /// magic-resist mitigation, Cruelty and AttackFirst adjustments, LessHurtRatio, then the
        /// attack-only ratios. Next come the HP change, hit effect, death check and combat log.
        /// Counter, leech and splash follow only for positive damage.
        /// </summary>
        private void ProcessHitDamage(HitMessage hitMessage){
            if(hitMessage.RoleTo.RoleData.IsUnderFakeDead){
                return;
            }
	        // The attacker's damage type picks both the attack stat and the defence that mitigates
	        // it.
	        DamageType damageType = hitMessage.RoleFrom.RoleData.Mydata.DamageType;

            // Penetration is subtracted from the target's current armour and the result is clamped
            // at 0, so penetration above armour removes the reduction and adds no damage.
            float gameArmour = hitMessage.RoleTo.RoleData.CurrentArmour - hitMessage.RoleFrom.RoleData.Mydata.Arp;
            if(gameArmour < 0){
                gameArmour = 0;
            }
			// Reduction is armour / (armour + coefficient). Example: 2000 armour at target level
			// 20, coefficient 1600 + 10 × 200 = 3600, gives 2000 / 5600 ≈ 0.357, so about 35.7% of
			// the damage is removed. Both reductions are computed even though only one is used.
			float armourValue = gameArmour
			/ (gameArmour + CalculateLevelCoefficient(hitMessage.RoleTo.RoleData.Mydata.RoleLevel));

            float gameMagRes = hitMessage.RoleTo.RoleData.CurrentMagicRes - hitMessage.RoleFrom.RoleData.Mydata.Mgp;
            if(gameMagRes < 0){
                gameMagRes = 0;
            }
            float magicResValue = gameMagRes
                / (gameMagRes + CalculateLevelCoefficient(hitMessage.RoleTo.RoleData.Mydata.RoleLevel));

            // Base damage uses magic attack only for MagicDamage, while mitigation below uses
            // armour only for PhysicalDamage; any other type takes physical attack and
            // magic-resist mitigation.
            float damage;
            if (damageType == DamageType.MagicDamage)
                damage = hitMessage.RoleFrom.RoleData.CurrentMagAttack;
            else
                damage = hitMessage.RoleFrom.RoleData.CurrentPhyAttack;

            if(hitMessage.IsCrit){
                // The bleed from jewel 2 is sized from damage before the crit multiplier and
                // mitigation. Example: 1000 damage, FinalValue 0.3 and 3 seconds give a buff value
                // of 0.3 × 1000 / 3 = 100, meaning the total is spread across the duration.
                if(RoleBuffManager.Instance.GetAJewelInfo(2, hitMessage.RoleFrom)!=null){
                    float bleedTime = RoleBuffManager.Instance.GetAJewelInfo(2, hitMessage.RoleFrom).SkillLastTime;
                    float bleedInlfu = RoleBuffManager.Instance.GetAJewelInfo(2, hitMessage.RoleFrom).FinalValue;
                    RoleBuffManager.Instance.AddABuff(hitMessage.RoleTo, hitMessage.RoleFrom, RoleBuffEffect.Gem_Bleed, true, bleedTime, bleedInlfu*damage/bleedTime, 0, RoleBehaviourFxEnum.Gem_Rend);
                }
                // A crit doubles damage and then scales it by CritEffectRatio; with a ratio of
                // 1.25 the factor is 2.5.
                damage *= 2 * hitMessage.RoleFrom.RoleData.CritEffectRatio;
            }

            if(damageType == DamageType.PhysicalDamage){
                damage = damage * (1-armourValue);
            }
            else{
                damage = damage * (1-magicResValue);
            }
            
            // Cruelty and AttackFirst act on the damage after mitigation, and their result
            // replaces it.
            damage = RoleBuffManager.Instance.TriggerCruelty(hitMessage.RoleFrom, hitMessage.RoleTo, damage);
            damage = RoleBuffManager.Instance.TriggerAttackFirst(hitMessage.RoleFrom, hitMessage.RoleTo, damage);

            // LessHurtRatio is a multiplier that LessHurtBuff lowers; 1 − 0.5 halves the hit.
            damage *= hitMessage.RoleTo.RoleData.LessHurtRatio;

			// Basic attacks use the Atk ratios, while skill and direct damage use the Skill
			// ratios, so the two families can be buffed separately.
			damage = damage*hitMessage.RoleFrom.RoleData.AtkDamageRatio*hitMessage.RoleTo.RoleData.AtkHurtRatio;
			hitMessage.RoleTo.RoleData.CurHPRatio -= damage /
				 (hitMessage.RoleTo.RoleData.Mydata.MaxHP*hitMessage.RoleTo.RoleData.GameModeMaxHPRatio*hitMessage.RoleTo.RoleData.CurMaxHPRatio);
            
			// The effect shows the final damage that was subtracted.
			if(hitMessage.IsCrit){
				hitMessage.RoleTo.RoleFxCpt.TriggerEffect(RoleBehaviourFxEnum.CriticalHited, damage);
			}else{
				hitMessage.RoleTo.RoleFxCpt.TriggerEffect(RoleBehaviourFxEnum.NormalHited, damage);
			}

			// The death check runs before the combat log and the follow-up effects, so those still
			// run for the killing blow.
			if(hitMessage.RoleTo.RoleData.CurHPRatio <= 0 && hitMessage.RoleTo.RoleData.IsRoleAlive){
				DealRoleDie(hitMessage.RoleFrom, hitMessage.RoleTo);
			}
			RoleDamageData thisDamage = new RoleDamageData();
			thisDamage.DamageSource = hitMessage.RoleFrom;
			thisDamage.DamageType = damageType;
			thisDamage.DamageValue = damage;

            CombatLog newLog = new CombatLog();
            newLog.SourceRole = thisDamage.DamageSource;
            newLog.TargetRole = hitMessage.RoleTo;
            newLog.DamageValue = thisDamage.DamageValue;
            if(newLog.SourceRole is IxdeZo.Role.Hero){
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, newLog, "NewCombatLog");
            }

			// Order matters: counter damage can hurt the attacker before leech heals it, and
			// splash runs last.
			if(damage > 0){
				ProcessHitDamageCounter(thisDamage, hitMessage.RoleTo);
				ProcessHitLeech(thisDamage, hitMessage.RoleTo);
				ProcessHitAOEDamage(thisDamage, hitMessage);
			}
		}
		/// <summary>
		/// Splashes a share of the main hit onto the roles in the hit's AOE list, sending each
		/// share through DealDirectHurt.
		/// </summary>
		private void ProcessHitAOEDamage(RoleDamageData thisDamage, HitMessage hitMessage){
            // The main target's fake death cancels all splash, not only splash on that target.
            if(hitMessage.RoleTo.RoleData.IsUnderFakeDead){
                return;
            }
			if(hitMessage.RoleFrom.RoleData.HasHitAoe){
				RoleDamageData aoeDamageData = new RoleDamageData();
				aoeDamageData.DamageSource = thisDamage.DamageSource;
				aoeDamageData.DamageType = thisDamage.DamageType;
				// Example: a 400 hit with AttackAOERatio 0.3 starts each splash at 120, which
				// DealDirectHurt then scales again.
				aoeDamageData.DamageValue = thisDamage.DamageValue*hitMessage.RoleFrom.RoleData.AttackAOERatio;
				// The same damage object serves every target, so each target starts from the value
				// the previous target's Cruelty and AttackFirst adjustments left.
				foreach(RoleCpt aoeTarget in hitMessage.AoeRoleList){
					// Null entries and targets that are not alive are skipped.
					if(aoeTarget!=null && aoeTarget.RoleData.ALive){
						aoeDamageData.DamageValue = RoleBuffManager.Instance.TriggerCruelty(hitMessage.RoleFrom, aoeTarget, aoeDamageData.DamageValue);
        				aoeDamageData.DamageValue = RoleBuffManager.Instance.TriggerAttackFirst(hitMessage.RoleFrom, aoeTarget, aoeDamageData.DamageValue);
						DealDirectHurt(aoeDamageData, aoeTarget);
					}
				}
			}
		}

		/// <summary>
		/// Reflects a share of the damage the target just took back onto the attacker, with the
		/// target as the damage source.
		/// </summary>
		private void ProcessHitDamageCounter(RoleDamageData thisDamage, RoleCpt target){
            if(target.RoleData.IsUnderFakeDead){
                return;
            }
			if (target.RoleData.DamageCounterRatio != 0) {
				RoleDamageData damageCounterData = new RoleDamageData();
				// Example: 400 damage taken with DamageCounterRatio 0.2 reflects 80 before
				// adjustments.
				float damageCounterValue = thisDamage.DamageValue * target.RoleData.DamageCounterRatio;
				damageCounterData.DamageValue = damageCounterValue;
				damageCounterData.DamageType = thisDamage.DamageType;
				damageCounterData.DamageSource = target;
                // Cruelty and AttackFirst are evaluated with the roles swapped, since the target
                // is now the one dealing damage.
                damageCounterData.DamageValue = RoleBuffManager.Instance.TriggerCruelty(target, thisDamage.DamageSource, damageCounterData.DamageValue);
        		damageCounterData.DamageValue = RoleBuffManager.Instance.TriggerAttackFirst(target, thisDamage.DamageSource, damageCounterData.DamageValue);
        		// The attacker's SkillDamageRatio and SkillHurtRatio scale the value here, and
        		// DealDirectHurt then applies the target's SkillDamageRatio and the attacker's
        		// SkillHurtRatio on top.
        		damageCounterData.DamageValue = damageCounterData.DamageValue*thisDamage.DamageSource.RoleData.SkillDamageRatio*thisDamage.DamageSource.RoleData.SkillHurtRatio;
                // DealDirectHurt can kill the attacker through DealRoleDie.
                DealDirectHurt(damageCounterData, thisDamage.DamageSource);
			}
		}

		/// <summary>
		/// Heals the damage source by DamageLeechRatio of the damage dealt: 400 damage at 0.1 heals
		/// 40, and the heal is capped at full HP like any other.
		/// </summary>
		private void ProcessHitLeech(RoleDamageData thisDamage, RoleCpt target){
			if (thisDamage.DamageSource.RoleData.DamageLeechRatio != 0) {
				RoleHealData healLeechData = new RoleHealData();

				float healLeechValue = thisDamage.DamageValue * thisDamage.DamageSource.RoleData.DamageLeechRatio;
				healLeechData.HealAmount = healLeechValue;
				healLeechData.HealSource = thisDamage.DamageSource;
                // The leech effect plays before the heal effect that DealHealWithAmount triggers.
                thisDamage.DamageSource.RoleFxCpt.TriggerEffect(RoleBehaviourFxEnum.Leech, 0);
				DealHealWithAmount(healLeechData, thisDamage.DamageSource);
			}
		}

        /// <summary>
        /// Heals the caster, not RoleTo, by SkillValue × base Attack × GameModeAttackRatio; it uses
        /// base Attack rather than the current buffed attack.
        /// </summary>
        public void ProcessSkillHeal(SkillMessage skillMessage){
            RoleHealData newHealData = new RoleHealData();
            newHealData.HealSource = skillMessage.RoleFrom;
            newHealData.HealAmount = skillMessage.SkillData.SkillBaseData.SkillValue * skillMessage.RoleFrom.RoleData.Mydata.Attack * skillMessage.RoleFrom.RoleData.GameModeAttackRatio;
            DealHealWithAmount(newHealData, skillMessage.RoleFrom);
        }
        /// <summary>
        /// Heals a share of the caster's effective max HP, so percent 0.2 adds exactly 0.2 to the
        /// ratio before the cap.
        /// </summary>
        public void ProcessSkillHealByPercent(SkillMessage skillMessage, float percent){
            RoleHealData newHealData = new RoleHealData();
            newHealData.HealSource = skillMessage.RoleFrom;
            newHealData.HealAmount = skillMessage.RoleFrom.RoleData.Mydata.MaxHP*skillMessage.RoleFrom.RoleData.GameModeMaxHPRatio*skillMessage.RoleFrom.RoleData.CurMaxHPRatio*percent;
            DealHealWithAmount(newHealData, skillMessage.RoleFrom);
        }
        /// <summary>
        /// Skill damage scaled by percent that never kills: when HP would drop to zero or below, it
        /// is held at 3% and DealRoleDie is not called. Crit never applies here, and no counter or
        /// leech follows.
        /// </summary>
        private void ProcessSkillAntiDamage(SkillMessage skillMessage, float percent){
            if(skillMessage.RoleTo.RoleData.IsUnderFakeDead){
                return;
            }
			bool isCrit = false;

			DamageType damageType = skillMessage.RoleFrom.RoleData.Mydata.DamageType;

			float gameArmour = skillMessage.RoleTo.RoleData.CurrentArmour - skillMessage.RoleFrom.RoleData.Mydata.Arp;
			if(gameArmour < 0){
				gameArmour = 0;
			}
			float armourValue = gameArmour
			/ (gameArmour + CalculateLevelCoefficient(skillMessage.RoleTo.RoleData.Mydata.RoleLevel));
			
			float gameMagRes = skillMessage.RoleTo.RoleData.CurrentMagicRes - skillMessage.RoleFrom.RoleData.Mydata.Mgp;
			if(gameMagRes < 0){
				gameMagRes = 0;
			}
			float magicResValue = gameMagRes
			/ (gameMagRes + CalculateLevelCoefficient(skillMessage.RoleTo.RoleData.Mydata.RoleLevel));

			float damage;

			// Base skill damage is SkillValue × current attack + SkillFixDamage, chosen by damage
			// type as in the basic-hit path.
			if (damageType == DamageType.MagicDamage)
				damage = skillMessage.SkillData.SkillBaseData.SkillValue * skillMessage.RoleFrom.RoleData.CurrentMagAttack + skillMessage.SkillData.SkillBaseData.SkillFixDamage;
			else
				damage = skillMessage.SkillData.SkillBaseData.SkillValue * skillMessage.RoleFrom.RoleData.CurrentPhyAttack + skillMessage.SkillData.SkillBaseData.SkillFixDamage;

            // Scaling happens before mitigation, so percent 0.8 takes 80% of the raw value.
            damage *= percent;

			if(damageType == DamageType.PhysicalDamage){
				damage = damage * (1-armourValue);
			}
			else{
				damage = damage * (1-magicResValue);
			}

            damage = RoleBuffManager.Instance.TriggerCruelty(skillMessage.RoleFrom, skillMessage.RoleTo, damage);
        	damage = RoleBuffManager.Instance.TriggerAttackFirst(skillMessage.RoleFrom, skillMessage.RoleTo, damage);

            damage *= skillMessage.RoleTo.RoleData.LessHurtRatio;

			// Skill damage uses the Skill ratios, as DealDirectHurt does.
			damage = damage*skillMessage.RoleFrom.RoleData.SkillDamageRatio*skillMessage.RoleTo.RoleData.SkillHurtRatio;
			skillMessage.RoleTo.RoleData.CurHPRatio -= damage /
				 (skillMessage.RoleTo.RoleData.Mydata.MaxHP*skillMessage.RoleTo.RoleData.GameModeMaxHPRatio*skillMessage.RoleTo.RoleData.CurMaxHPRatio);
            
            CombatLog newLog = new CombatLog();
            newLog.SourceRole = skillMessage.RoleFrom;
            newLog.TargetRole = skillMessage.RoleTo;
            newLog.DamageValue = damage;
            if(newLog.SourceRole is IxdeZo.Role.Hero){
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, newLog, "NewCombatLog");
            }
			if(isCrit){
				skillMessage.RoleTo.RoleFxCpt.TriggerEffect(RoleBehaviourFxEnum.CriticalHited, damage);
			}else{
				skillMessage.RoleTo.RoleFxCpt.TriggerEffect(RoleBehaviourFxEnum.NormalHited, damage);
			}

			// Only a living role is held at 3%; a role already marked dead keeps its reduced
			// ratio.
			if(skillMessage.RoleTo.RoleData.CurHPRatio <= 0 && skillMessage.RoleTo.RoleData.IsRoleAlive){
				skillMessage.RoleTo.RoleData.CurHPRatio = 0.03f;
			}
			RoleDamageData thisDamage = new RoleDamageData();
			thisDamage.DamageSource = skillMessage.RoleFrom;
			thisDamage.DamageType = damageType;
			thisDamage.DamageValue = damage;
		}

		/// <summary>
		/// Skill damage follows the same mitigation pipeline as a basic hit but starts from
		/// SkillValue × attack + SkillFixDamage and never crits. After the death check it triggers
		/// counter and leech, but not splash.
		/// </summary>
		private void ProcessSkillDamage(SkillMessage skillMessage){
            if(skillMessage.RoleTo.RoleData.IsUnderFakeDead){
                return;
            }
			bool isCrit = false;

			DamageType damageType = skillMessage.RoleFrom.RoleData.Mydata.DamageType;

            float gameArmour = skillMessage.RoleTo.RoleData.CurrentArmour - skillMessage.RoleFrom.RoleData.Mydata.Arp;
            if(gameArmour < 0){
                gameArmour = 0;
            }
			float armourValue = gameArmour
			/ (gameArmour + CalculateLevelCoefficient(skillMessage.RoleTo.RoleData.Mydata.RoleLevel));
			
            float gameMagRes = skillMessage.RoleTo.RoleData.CurrentMagicRes - skillMessage.RoleFrom.RoleData.Mydata.Mgp;
            if(gameMagRes < 0){
                gameMagRes = 0;
            }
			float magicResValue = gameMagRes
			/ (gameMagRes + CalculateLevelCoefficient(skillMessage.RoleTo.RoleData.Mydata.RoleLevel));

			float damage;

			// Example: SkillValue 1.5, attack 800 and SkillFixDamage 100 give 1.5 × 800 + 100 =
			// 1300 before mitigation.
			if (damageType == DamageType.MagicDamage)
				damage = skillMessage.SkillData.SkillBaseData.SkillValue * skillMessage.RoleFrom.RoleData.CurrentMagAttack + skillMessage.SkillData.SkillBaseData.SkillFixDamage;
			else
				damage = skillMessage.SkillData.SkillBaseData.SkillValue * skillMessage.RoleFrom.RoleData.CurrentPhyAttack + skillMessage.SkillData.SkillBaseData.SkillFixDamage;

			// SkillFixDamage sits inside the base, so armour or magic resist reduces it as well.
			if(damageType == DamageType.PhysicalDamage){
				damage = damage * (1-armourValue);
			}
			else{
				damage = damage * (1-magicResValue);
			}

            damage = RoleBuffManager.Instance.TriggerCruelty(skillMessage.RoleFrom, skillMessage.RoleTo, damage);
        	damage = RoleBuffManager.Instance.TriggerAttackFirst(skillMessage.RoleFrom, skillMessage.RoleTo, damage);

            damage *= skillMessage.RoleTo.RoleData.LessHurtRatio;

			damage = damage*skillMessage.RoleFrom.RoleData.SkillDamageRatio*skillMessage.RoleTo.RoleData.SkillHurtRatio;
			skillMessage.RoleTo.RoleData.CurHPRatio -= damage /
				 (skillMessage.RoleTo.RoleData.Mydata.MaxHP*skillMessage.RoleTo.RoleData.GameModeMaxHPRatio*skillMessage.RoleTo.RoleData.CurMaxHPRatio);

            CombatLog newLog = new CombatLog();
            newLog.SourceRole = skillMessage.RoleFrom;
            newLog.TargetRole = skillMessage.RoleTo;
            newLog.DamageValue = damage;
            if(newLog.SourceRole is IxdeZo.Role.Hero){
                Singleton<StageDataEventManager>.Instance.OnValueChange(null, newLog, "NewCombatLog");
            }
			if(isCrit){
				skillMessage.RoleTo.RoleFxCpt.TriggerEffect(RoleBehaviourFxEnum.CriticalHited, damage);
			}else{
				skillMessage.RoleTo.RoleFxCpt.TriggerEffect(RoleBehaviourFxEnum.NormalHited, damage);
			}

			// Unlike ProcessSkillAntiDamage, a lethal skill hit goes through DealRoleDie.
			if(skillMessage.RoleTo.RoleData.CurHPRatio <= 0 && skillMessage.RoleTo.RoleData.IsRoleAlive){
				DealRoleDie(skillMessage.RoleFrom, skillMessage.RoleTo);
			}
			RoleDamageData thisDamage = new RoleDamageData();
			thisDamage.DamageSource = skillMessage.RoleFrom;
			thisDamage.DamageType = damageType;
			thisDamage.DamageValue = damage;
			// Only positive damage triggers the follow-ups; splash applies to basic hits only.
			if(damage > 0){
				ProcessHitDamageCounter(thisDamage, skillMessage.RoleTo);
				ProcessHitLeech(thisDamage, skillMessage.RoleTo);
			}
		}
        public void InitializeRoleDataManager(){
        }

		/// <summary>
		/// Piecewise-linear level coefficient that grows steeper in each band and joins at the band
		/// edges: 1600 at level 10, 5600 at 30, 15200 at 60 and 25200 at 80. Example: level 40
		/// gives 5600 + 10 × 320 = 8800. Level 0 gives 0, so a zero defence stat at level 0 divides
		/// 0 by 0.
		/// </summary>
		public float CalculateLevelCoefficient(int level){
            int result = 0;
            if(level <= 10){
                result = level*160;
            }
            else if(level <= 30){
                result = 1600+(level-10)*200;
            }
            else if(level <= 60){
                result = 5600+(level-30)*320;
            }
            else if(level <= 80){
                result = 15200+(level-60)*500;
            }
            else{
                result = 25200+(level-80)*800;
            }
            return result;
		}

		/// <summary>
		/// Same banding as CalculateLevelCoefficient with larger slopes, joining at 4000 at level
		/// 10, 14000 at 30, 38000 at 60 and 63000 at 80. Example: level 70 gives 38000 + 10 × 1250
		/// = 50500.
		/// </summary>
		public float CalculateCritLevelCoefficient(int level){
			int result = 0;
			if(level <= 10){
				result = level*400;
			}
			else if(level <= 30){
				result = 4000+(level-10)*500;
			}
			else if(level <= 60){
				result = 14000+(level-30)*800;
			}
			else if(level <= 80){
				result = 38000+(level-60)*1250;
			}
			else{
				result = 63000+(level-80)*2000;
			}
			return result;
		}

        /// <summary>
        /// Builds an unscaled RoleData from the given data without touching Me.
        /// </summary>
        public IRoleBehaviorData GiveATestHero(IRoleData baseIRoleData)
        {
            return new RoleData(baseIRoleData);
        }

        /// <summary>
        /// Wraps each entry without game-mode scaling and keeps the input order; an empty list
        /// gives an empty result.
        /// </summary>
        public List<IRoleBehaviorData> GiveSomeTestMonster(List<IRoleData> baseList)
        {
            List<IRoleBehaviorData> rDataList = new List<IRoleBehaviorData>();
            foreach(IRoleData baseData in baseList)
            {
                RoleData fullRole = new RoleData(baseData);
                rDataList.Add(fullRole);
            }

            return rDataList;
        }

        /// <summary>
        /// Builds the hero from HeroDataLogic, stores it in the static Me and registers it with
        /// UserDataEventManager. Each call replaces Me with a new instance.
        /// </summary>
        public IRoleBehaviorData GiveMeAHero()
        {
            IRoleData baseIRoleData = HeroDataLogic.GetHeroIRoleData();
            Me = new RoleData(baseIRoleData);
            Me.Register(UserDataEventManager.Instance);
            return Me;
        }

        /// <summary>
        /// Creeps get the normal creep damage and HP scales from UniData, which feed into heal,
        /// damage and skill-heal calculations through GameModeAttackRatio and GameModeMaxHPRatio.
        /// </summary>
        public List<IRoleBehaviorData> GiveMeSomeMonster()
        {
            List<IRoleData> baseList = MonsterDataLogic.GetSomeMonsterIRoleData();
            List<IRoleBehaviorData> rDataList = new List<IRoleBehaviorData>();
            foreach (IRoleData baseData in baseList)
            {
                RoleData fullRole = new RoleData(baseData);
                fullRole.GameModeAttackRatio = UniData.Instance.NormalCreepDMGScale;
                fullRole.GameModeMaxHPRatio = UniData.Instance.NormalCreepHPScale;
                rDataList.Add(fullRole);
            }

            return rDataList;
        }

        /// <summary>
        /// Same wrapping as the creep list, with the normal boss scales.
        /// </summary>
        public List<IRoleBehaviorData> GiveMeBoss(){
            List<IRoleData> baseList = MonsterDataLogic.GetBossIRoleData();
            List<IRoleBehaviorData> rDataList = new List<IRoleBehaviorData>();
            foreach (IRoleData baseData in baseList)
            {
                RoleData fullRole = new RoleData(baseData);
                fullRole.GameModeAttackRatio = UniData.Instance.NormalBossDMGScale;
                fullRole.GameModeMaxHPRatio = UniData.Instance.NormalBossHPScale;
                rDataList.Add(fullRole);
            }

            return rDataList;
        }

        /// <summary>
        /// Same wrapping, with the dungeon boss scales.
        /// </summary>
        public List<IRoleBehaviorData> GiveMeDungeonBoss(){
            List<IRoleData> baseList = MonsterDataLogic.GetDungeonBossIRoleData();
            List<IRoleBehaviorData> rDataList = new List<IRoleBehaviorData>();
            foreach (IRoleData baseData in baseList)
            {
                RoleData fullRole = new RoleData(baseData);
                fullRole.GameModeAttackRatio = UniData.Instance.DungeonBossDMGScale;
                fullRole.GameModeMaxHPRatio = UniData.Instance.DungeonBossHPScale;
                rDataList.Add(fullRole);
            }

            return rDataList;
        }

        /// <summary>
        /// PVP enemies keep the constructor's ratios, with no game-mode scaling.
        /// </summary>
        public List<IRoleBehaviorData> GiveMePVPEnemey(){
            List<IRoleData> baseList = MonsterDataLogic.GetPVPEnemyIRoleData();
            List<IRoleBehaviorData> rDataList = new List<IRoleBehaviorData>();
            foreach (IRoleData baseData in baseList)
            {
                rDataList.Add(new RoleData(baseData));
            }
            return rDataList;
        }

        /// <summary>
        /// Same wrapping, with the secret creep scales.
        /// </summary>
        public List<IRoleBehaviorData> GiveMeSomeSecretMonster()
        {
            List<IRoleData> baseList = MonsterDataLogic.GetSecretMonsterIRoleData();
            List<IRoleBehaviorData> rDataList = new List<IRoleBehaviorData>();
            foreach (IRoleData baseData in baseList)
            {
                RoleData fullRole = new RoleData(baseData);
                fullRole.GameModeAttackRatio = UniData.Instance.SecretCreepDMGScale;
                fullRole.GameModeMaxHPRatio = UniData.Instance.SecretCreepHPScale;
                rDataList.Add(fullRole);
            }

            return rDataList;
        }

        /// <summary>
        /// Same wrapping, with the secret boss scales.
        /// </summary>
        public List<IRoleBehaviorData> GiveMeSecretBoss()
        {
            List<IRoleData> baseList = MonsterDataLogic.GetSecretBossIRoleData();
            List<IRoleBehaviorData> rDataList = new List<IRoleBehaviorData>();
            foreach (IRoleData baseData in baseList)
            {
                RoleData fullRole = new RoleData(baseData);
                fullRole.GameModeAttackRatio = UniData.Instance.SecretBossDMGScale;
                fullRole.GameModeMaxHPRatio = UniData.Instance.SecretBossHPScale;
                rDataList.Add(fullRole);
            }

            return rDataList;
        }

        /// <summary>
        /// Same wrapping, with the guild boss scales.
        /// </summary>
        public List<IRoleBehaviorData> GiveMeGuildBoss()
        {
            List<IRoleData> baseList = MonsterDataLogic.GetGuildBossIRoleData();
            List<IRoleBehaviorData> rDataList = new List<IRoleBehaviorData>();
            foreach (IRoleData baseData in baseList)
            {
                RoleData fullRole = new RoleData(baseData);
                fullRole.GameModeAttackRatio = UniData.Instance.GuildBossDMGScale;
                fullRole.GameModeMaxHPRatio = UniData.Instance.GuildBossHPScale;
                rDataList.Add(fullRole);
            }

            return rDataList;
        }

        /// <summary>
        /// Friend heroes keep the constructor's ratios, like PVP enemies.
        /// </summary>
        public List<IRoleBehaviorData> GiveMeFriendHero()
        {
            List<IRoleData> baseList = HeroDataLogic.GetFriendIRoleData();
            List<IRoleBehaviorData> rDataList = new List<IRoleBehaviorData>();
            foreach (IRoleData baseData in baseList)
            {
                rDataList.Add(new RoleData(baseData));
            }
            return rDataList;
        }
        /// <summary>
        /// Coin monsters share creep damage but multiply two HP scales: a creep HP scale of 2 and a
        /// coin scale of 1.5 give GameModeMaxHPRatio 3.
        /// </summary>
        public List<IRoleBehaviorData> GiveMeCoinMonster(){
            List<IRoleData> baseList = MonsterDataLogic.GetCoinMonsterIRoleData();
            List<IRoleBehaviorData> rDataList = new List<IRoleBehaviorData>();
            foreach (IRoleData baseData in baseList)
            {
                RoleData fullRole = new RoleData(baseData);
                fullRole.GameModeAttackRatio = UniData.Instance.NormalCreepDMGScale;
                fullRole.GameModeMaxHPRatio = UniData.Instance.NormalCreepHPScale*UniData.Instance.CoinMonsterHPScale;
                rDataList.Add(fullRole);
            }

            return rDataList;
        }

        /// <summary>
        /// Exp monsters follow the coin monster pattern with the exp HP scale as the second factor.
        /// </summary>
        public List<IRoleBehaviorData> GiveMeExpMonster(){
            List<IRoleData> baseList = MonsterDataLogic.GetExpMonsterIRoleData();
            List<IRoleBehaviorData> rDataList = new List<IRoleBehaviorData>();
            foreach (IRoleData baseData in baseList)
            {
                RoleData fullRole = new RoleData(baseData);
                fullRole.GameModeAttackRatio = UniData.Instance.NormalCreepDMGScale;
                fullRole.GameModeMaxHPRatio = UniData.Instance.NormalCreepHPScale*UniData.Instance.ExpMonsterHPScale;
                rDataList.Add(fullRole);
            }

            return rDataList;
        }

        /// <summary>
        /// Entry for a basic attack: a dodge only plays the miss effect, while a landed hit deals
        /// damage and then tries the stun and jewel triggers.
        /// </summary>
        public void ProcessHit(HitMessage hitMessage){
            if(IsHitDodged(hitMessage)){
                ProcessDodge(hitMessage);
            }
            else{
                ProcessHitDamage(hitMessage);
                // These triggers run after ProcessHitDamage even when that method returned early
                // because the target was in fake death.
                RoleBuffManager.Instance.TriggerHitStun(hitMessage.RoleFrom, hitMessage.RoleTo);
                RoleBuffManager.Instance.TriggerJewelHitSkill(hitMessage.RoleFrom, hitMessage.RoleTo);
            }
        }

        /// <summary>
        /// The skill hit runs as a coroutine on this component, so its delay and effects continue
        /// only while this MonoBehaviour is active.
        /// </summary>
        public void ProcessSkillHit(SkillMessage skillMessage){
            StartCoroutine(StartSkillHit(skillMessage));
        }

        /// <summary>
        /// Plays the hit effect, waits HitFxFix seconds when it is non-zero, then applies damage
        /// and effect-specific extras. Each check below is a separate if, so a skill effect that
        /// matches several checks gets all of them.
        /// </summary>
        public IEnumerator StartSkillHit(SkillMessage skillMessage){
            skillMessage.RoleTo.RoleFxCpt.SkillHitedEffect(skillMessage.SkillData);
            if(skillMessage.HitFxFix != 0){
                yield return new WaitForSeconds(skillMessage.HitFxFix);
            }
            // ProcessSkillDamage runs once for each of these two checks that passes.
            if(RoleSkillAndTalentManager.Instance.IsDamageSkill(skillMessage.SkillData.SkillBaseData.SkillEffect)){
                ProcessSkillDamage(skillMessage);
            }
            if(RoleSkillAndTalentManager.Instance.IsDoubleDamageSkill(skillMessage.SkillData.SkillBaseData.SkillEffect)){
                ProcessSkillDamage(skillMessage);
            }
            if(RoleSkillAndTalentManager.Instance.IsHealSkill(skillMessage.SkillData.SkillBaseData.SkillEffect)){
            }

            if(skillMessage.SkillData.SkillBaseData.SkillEffect == RoleSkillEffect.MagicAOE_Blizzard || skillMessage.SkillData.SkillBaseData.SkillEffect == RoleSkillEffect.Magic_FrostNova){
                // Both effects slow the target for 4 seconds at value 0.3; only this pair shows
                // the buff HUD text, which is always the Blizzard text.
                RoleSkillAndTalentManager.Instance.TriggerSlowAttack(skillMessage.RoleFrom, skillMessage.RoleTo, 4.0f, 0.3f);
                skillMessage.RoleTo.RoleFxCpt.ShowBuffHUDText(RoleSkillEffect.MagicAOE_Blizzard);
            }//冰霜袭击 冰霜新星
            if(skillMessage.SkillData.SkillBaseData.SkillEffect == RoleSkillEffect.Monster_SlowAttack || skillMessage.SkillData.SkillBaseData.SkillEffect == RoleSkillEffect.FrozenBreath_Dragon){
                RoleSkillAndTalentManager.Instance.TriggerSlowAttack(skillMessage.RoleFrom, skillMessage.RoleTo, 4.0f, 0.3f);
            }//怪物减速攻击 冰冻吐息
            // Stun skills add the stun buff and then deal skill damage. Jewel 3 on the target
            // shortens the stun: SkillLastTime 2 with FinalValue 0.25 gives 2 × 0.75 = 1.5
            // seconds.
            if(RoleSkillAndTalentManager.Instance.IsStunSkill(skillMessage.SkillData.SkillBaseData.SkillEffect)){
                float controlTime = 0f;
                if(RoleBuffManager.Instance.GetAJewelInfo(3, skillMessage.RoleTo) != null){
                    controlTime = RoleBuffManager.Instance.GetAJewelInfo(3, skillMessage.RoleTo).FinalValue; 
                }
                RoleBuffManager.Instance.AddABuff(skillMessage.RoleTo, skillMessage.RoleFrom, RoleBuffEffect.Stuned, true, skillMessage.SkillData.SkillBaseData.SkillLastTime*(1-controlTime), 0, 0, RoleBehaviourFxEnum.Stuned);
                ProcessSkillDamage(skillMessage);
            }//眩晕技能系列
            if(skillMessage.SkillData.SkillBaseData.SkillEffect == RoleSkillEffect.Gem_Fog){
                // A 2-second Gem_MissFog buff with value 0.4; when OnGettingRoleBuff applies it,
                // the target's AttackMissRatio rises by 0.4, which IsHitDodged reads on that
                // target's own attacks.
                RoleBuffManager.Instance.AddABuff(skillMessage.RoleTo, skillMessage.RoleFrom, RoleBuffEffect.Gem_MissFog, true, 2, 0.4f, 0, RoleBehaviourFxEnum.Gem_Miss);
            }
            if(skillMessage.SkillData.SkillBaseData.SkillEffect == RoleSkillEffect.Physic_CorruptArrow){
                // Lowers the target's armour by 0.2 for 4 seconds.
                RoleSkillAndTalentManager.Instance.TriggerLowAmr(skillMessage.RoleFrom, skillMessage.RoleTo, 4.0f, 0.2f, RoleBehaviourFxEnum.Acher_FSJBuff);
            }//魔腐弓箭
            if(skillMessage.SkillData.SkillBaseData.SkillEffect == RoleSkillEffect.PhysicAOE_StormArrow){
                float controlTime = 0f;
                if(RoleBuffManager.Instance.GetAJewelInfo(3, skillMessage.RoleTo) != null){
                    controlTime = RoleBuffManager.Instance.GetAJewelInfo(3, skillMessage.RoleTo).FinalValue; 
                }
                // The stun lasts a fixed 0.8 seconds before jewel 3 reduction, and the target is
                // also knocked back.
                RoleBuffManager.Instance.AddABuff(skillMessage.RoleTo, skillMessage.RoleFrom, RoleBuffEffect.Stuned, true, 0.8f*(1-controlTime), 0, 0, RoleBehaviourFxEnum.Stuned);
                skillMessage.RoleTo.ForceBack(skillMessage.RoleFrom, 0.5f, 0.7f);
                skillMessage.RoleFrom.UseForceBackSkill(1);
            }//风暴战斗
            if(skillMessage.SkillData.SkillBaseData.SkillEffect == RoleSkillEffect.Physic_DoubleEdgeStrike){
                // The caster becomes both source and target of a new message, so the self damage
                // below uses the caster's own stats and defences. The caster first gains a
                // 1.5-second LessHurtBuff of 0.5, and the self damage is then 80% of the skill
                // value, which ProcessSkillAntiDamage keeps from killing the caster.
                SkillMessage antiMessage = new SkillMessage(skillMessage.Name, skillMessage.RoleFrom, skillMessage.RoleFrom, skillMessage.SkillData, 0);
                RoleBuffManager.Instance.AddABuff(skillMessage.RoleFrom, skillMessage.RoleTo, RoleBuffEffect.LessHurtBuff, true, 1.5f, 0.5f, 0, RoleBehaviourFxEnum.None);
                ProcessSkillAntiDamage(antiMessage, 0.8f);
            }
            if(skillMessage.SkillData.SkillBaseData.SkillEffect == RoleSkillEffect.Magic_ThunderRage){
                skillMessage.RoleTo.RoleFxCpt.TriggerEffect(RoleBehaviourFxEnum.Thunder, 0);
            }//雷击特效
            if(skillMessage.SkillData.SkillBaseData.SkillEffect == RoleSkillEffect.Shock_Griffin){
                // Random.Range with int bounds gives 0 to 19, so chance < 1 is a 1-in-20 roll, and
                // the caster must also pass CanTriggerStun before the stun is applied and recorded
                // with TriggerStun.
                int chance = UnityEngine.Random.Range(0,20);
                if(chance<1 && skillMessage.RoleFrom.CanTriggerStun()){
                    float controlTime = 0f;
                    if(RoleBuffManager.Instance.GetAJewelInfo(3, skillMessage.RoleTo) != null){
                        controlTime = RoleBuffManager.Instance.GetAJewelInfo(3, skillMessage.RoleTo).FinalValue; 
                    }
                    RoleBuffManager.Instance.AddABuff(skillMessage.RoleTo, skillMessage.RoleFrom, RoleBuffEffect.Stuned, true, skillMessage.SkillData.SkillBaseData.SkillLastTime*(1-controlTime), 0, 0, RoleBehaviourFxEnum.Stuned);
                    skillMessage.RoleFrom.TriggerStun();
                }
            }//鹰狮狩猎敌人眩晕
            if(skillMessage.SkillData.SkillBaseData.SkillEffect == RoleSkillEffect.Light_Horse){
                // Armour reduction of 0.15 lasting the skill's own SkillLastTime.
                RoleSkillAndTalentManager.Instance.TriggerLowAmr(skillMessage.RoleFrom, skillMessage.RoleTo, skillMessage.SkillData.SkillBaseData.SkillLastTime, 0.15f, RoleBehaviourFxEnum.Pet_LowAmrRes);
            }
            if(skillMessage.SkillData.SkillBaseData.SkillEffect == RoleSkillEffect.FireBreath_Dragon){
                // Burn for 3 seconds with value 7% of the caster's base Attack; 1000 Attack gives
                // 70.
                RoleBuffManager.Instance.AddABuff(skillMessage.RoleTo, skillMessage.RoleFrom, RoleBuffEffect.Burned, true, 3, skillMessage.RoleFrom.RoleData.Mydata.Attack*0.07f, 0, RoleBehaviourFxEnum.Pet_Burn);
            }
        }

        /// <summary>
        /// Self-targeted skills skip all of the damage logic above and go straight to the skill
        /// manager.
        /// </summary>
        public void ProcessSkillSelf(SkillMessage skillMessage){
            RoleSkillAndTalentManager.Instance.ProcessSkillEffect(skillMessage);
        }

        /// <summary>
        /// Applies a buff by adding to, subtracting from or multiplying RoleData ratio fields.
        /// Every case must have an exact inverse in OnLosingRoleBuff, or the ratio drifts each time
        /// the buff comes and goes; effects without a case change nothing.
        /// </summary>
        public void OnGettingRoleBuff(RoleBuffData buffData){
            RoleCpt targetRole = buffData.BelongedRole;
            RoleCpt owenRole = buffData.SourceRole;
            switch(buffData.BuffEffect){
                case RoleBuffEffect.ExtraAttackSpeed:
                    targetRole.RoleData.AttackSpeedRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraAttackDamage:
                    targetRole.RoleData.PhysicAttackRatio += buffData.BuffValue;
                    targetRole.RoleData.MagicAttackRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraArmourAndMagicRes:
                    targetRole.RoleData.ArmourRatio += buffData.BuffValue;
                    targetRole.RoleData.MagicResRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraCritValue:
                    targetRole.RoleData.CritValueRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraDodgeValue:
                    targetRole.RoleData.DodgeValueRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.DamageCounter:
                    targetRole.RoleData.DamageCounterRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.MagicResToAmr:
                    // Converts magic resist into armour at 3 for 2: BuffValue 0.1 adds 0.3 to
                    // ArmourRatio and removes 0.2 from MagicResRatio.
                    targetRole.RoleData.ArmourRatio += buffData.BuffValue * 3;
                    targetRole.RoleData.MagicResRatio -= buffData.BuffValue * 2;
                    break;
                case RoleBuffEffect.AmrToMagicRes:
                    targetRole.RoleData.MagicResRatio += buffData.BuffValue * 3;
                    targetRole.RoleData.ArmourRatio -= buffData.BuffValue * 2;
                    break;
                case RoleBuffEffect.HitAoe:
                    targetRole.RoleData.AttackAOERatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.RageSpeed:
                    // The added amount is BuffValue × SecondaryBuffValue, so both must hold the
                    // same values at removal for the loss case to subtract the same amount.
                    targetRole.RoleData.AttackSpeedRatio += buffData.BuffValue*buffData.SecondaryBuffValue;
                    break;
                case RoleBuffEffect.Gem_ExtraAtk:
                    targetRole.RoleData.PhysicAttackRatio += buffData.BuffValue*buffData.SecondaryBuffValue;
                    targetRole.RoleData.MagicAttackRatio += buffData.BuffValue*buffData.SecondaryBuffValue;
                    break;
                case RoleBuffEffect.CDReduce:
                    foreach(RoleSkillData skillData in targetRole.RoleData.Skills){
                        // Cooldown reduction is multiplicative per skill: BuffValue 0.2 takes
                        // CDRatio from 1 to 0.8, and removal divides it back to 1. BuffValue must
                        // stay below 1, since a value of 1 zeroes the ratio and makes removal
                        // divide by zero.
                        skillData.CDRatio *= 1-buffData.BuffValue;
                    }
                    break;
                case RoleBuffEffect.SlowAttack:
                    targetRole.RoleData.AttackSpeedRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.Leech:
                    targetRole.RoleData.DamageLeechRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.PVPExtraHP:
                    targetRole.RoleData.CurMaxHPRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.FastFightBuff:
                    targetRole.RoleData.PhysicAttackRatio += buffData.BuffValue;
                    targetRole.RoleData.MagicAttackRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.LessHurtBuff:
                    // LessHurtRatio falls as the buff grows, so a larger BuffValue cuts more
                    // incoming damage in both hit and skill paths.
                    targetRole.RoleData.LessHurtRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraAtkDamage:
                    targetRole.RoleData.AtkDamageRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraSkillDamage:
                    targetRole.RoleData.SkillDamageRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.LessAtkHurt:
                    targetRole.RoleData.AtkHurtRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.LessSkillHurt:
                    targetRole.RoleData.SkillHurtRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraCritDamage:
                    targetRole.RoleData.CritEffectRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraTenacity:
                    targetRole.RoleData.TenacityValueRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraMaxHP:
                    targetRole.RoleData.CurMaxHPRatio += buffData.BuffValue; 
                    break;
                case RoleBuffEffect.ExtraCritChance:
                    targetRole.RoleData.ExtraCritChance += buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraHit:
                    targetRole.RoleData.HitValueRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.GuildTechDMG:
                    targetRole.RoleData.PhysicAttackRatio += buffData.BuffValue;
                    targetRole.RoleData.MagicAttackRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.GuildTechHP:
                    targetRole.RoleData.CurMaxHPRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.GuildExtraDMG:
                    // This raises GameModeAttackRatio directly, which ProcessSkillHeal reads.
                    targetRole.RoleData.GameModeAttackRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.Gem_MissFog:
                    targetRole.RoleData.AttackMissRatio += buffData.BuffValue;
                    break;
            }
        }

        /// <summary>
        /// Reverses OnGettingRoleBuff case by case. DamageCounter, HitAoe and Leech are clamped at
        /// zero after subtraction, so for those three a removal after other changes can leave the
        /// ratio higher than a plain subtraction would.
        /// </summary>
        public void OnLosingRoleBuff(RoleBuffData buffData){
            RoleCpt targetRole = buffData.BelongedRole;
            RoleCpt owenRole = buffData.SourceRole;
            switch(buffData.BuffEffect){
                case RoleBuffEffect.ExtraAttackSpeed:
                    targetRole.RoleData.AttackSpeedRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraAttackDamage:
                    targetRole.RoleData.PhysicAttackRatio -= buffData.BuffValue;
                    targetRole.RoleData.MagicAttackRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraArmourAndMagicRes:
                    targetRole.RoleData.ArmourRatio -= buffData.BuffValue;
                    targetRole.RoleData.MagicResRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraCritValue:
                    targetRole.RoleData.CritValueRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraDodgeValue:
                    targetRole.RoleData.DodgeValueRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.DamageCounter:
                    targetRole.RoleData.DamageCounterRatio -= buffData.BuffValue;
                    if(targetRole.RoleData.DamageCounterRatio < 0){
                        targetRole.RoleData.DamageCounterRatio = 0;
                    }
                    break;
                case RoleBuffEffect.MagicResToAmr:
                    targetRole.RoleData.ArmourRatio -= buffData.BuffValue * 3;
                    targetRole.RoleData.MagicResRatio += buffData.BuffValue * 2;
                    break;
                case RoleBuffEffect.AmrToMagicRes:
                    targetRole.RoleData.MagicResRatio -= buffData.BuffValue * 3;
                    targetRole.RoleData.ArmourRatio += buffData.BuffValue * 2;
                    break;
                case RoleBuffEffect.HitAoe:
                    targetRole.RoleData.AttackAOERatio -= buffData.BuffValue;
                    if(targetRole.RoleData.AttackAOERatio < 0){
                        targetRole.RoleData.AttackAOERatio = 0;
                    }
                    break;
                case RoleBuffEffect.RageSpeed:
                    targetRole.RoleData.AttackSpeedRatio -= buffData.BuffValue*buffData.SecondaryBuffValue;
                    break;
                case RoleBuffEffect.Gem_ExtraAtk:
                    targetRole.RoleData.PhysicAttackRatio -= buffData.BuffValue*buffData.SecondaryBuffValue;
                    targetRole.RoleData.MagicAttackRatio -= buffData.BuffValue*buffData.SecondaryBuffValue;
                    break;
                case RoleBuffEffect.CDReduce:
                    foreach(RoleSkillData skillData in targetRole.RoleData.Skills){
                        // Dividing by the same 1 − BuffValue factor undoes the multiplication from
                        // the gain case, provided the skill list and BuffValue are unchanged.
                        skillData.CDRatio /= 1-buffData.BuffValue;
                    }
                    break;
                case RoleBuffEffect.SlowAttack:
                    targetRole.RoleData.AttackSpeedRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.Leech:
                    targetRole.RoleData.DamageLeechRatio -= buffData.BuffValue;
                    if(targetRole.RoleData.DamageLeechRatio < 0){
                        targetRole.RoleData.DamageLeechRatio = 0;
                    }
                    break;
                case RoleBuffEffect.PVPExtraHP:
                    targetRole.RoleData.CurMaxHPRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.FastFightBuff:
                    targetRole.RoleData.PhysicAttackRatio -= buffData.BuffValue;
                    targetRole.RoleData.MagicAttackRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.LessHurtBuff:
                    targetRole.RoleData.LessHurtRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraAtkDamage:
                    targetRole.RoleData.AtkDamageRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraSkillDamage:
                    targetRole.RoleData.SkillDamageRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.LessAtkHurt:
                    targetRole.RoleData.AtkHurtRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.LessSkillHurt:
                    targetRole.RoleData.SkillHurtRatio += buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraCritDamage:
                    targetRole.RoleData.CritEffectRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraTenacity:
                    targetRole.RoleData.TenacityValueRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraMaxHP:
                    targetRole.RoleData.CurMaxHPRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraCritChance:
                    targetRole.RoleData.ExtraCritChance -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.ExtraHit:
                    targetRole.RoleData.HitValueRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.GuildTechDMG:
                    targetRole.RoleData.PhysicAttackRatio -= buffData.BuffValue;
                    targetRole.RoleData.MagicAttackRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.GuildTechHP:
                    targetRole.RoleData.CurMaxHPRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.GuildExtraDMG:
                    targetRole.RoleData.GameModeAttackRatio -= buffData.BuffValue;
                    break;
                case RoleBuffEffect.Gem_MissFog:
                    targetRole.RoleData.AttackMissRatio -= buffData.BuffValue;
                    break;
            }
        }

        /// <summary>
        /// Applies a team aura to one target. The Reduce and Lower variants subtract, so an aura
        /// can act as a debuff, and OnLosingTeamBuff must undo each case exactly.
        /// </summary>
        public void OnGettingTeamBuff(RoleTeamBuffData teamBuff, RoleCpt target){
            switch(teamBuff.BuffEffect){
                case RoleBuffEffect.ExtraAmrAura:
                    target.RoleData.ArmourRatio += teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.ReduceAmrAura:
                    target.RoleData.ArmourRatio -= teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.ExtraPhysicAttackAura:
                    target.RoleData.PhysicAttackRatio += teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.LowerPhysicAttackAura:
                    target.RoleData.PhysicAttackRatio -= teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.ExtraMagicResAura:
                    target.RoleData.MagicResRatio += teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.ReduceMagicResAura:
                    target.RoleData.MagicResRatio -= teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.ExtraMagicAttackAura:
                    target.RoleData.MagicAttackRatio += teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.LowerMagicAttackAura:
                    target.RoleData.MagicAttackRatio -= teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.ExtraAttackSpeedAura:
                    target.RoleData.AttackSpeedRatio += teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.LowerAttackSpeedAura:
                    target.RoleData.AttackSpeedRatio -= teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.LeechAura:
                    target.RoleData.DamageLeechRatio += teamBuff.BuffValue;
                    break;
            }
        }

        /// <summary>
        /// Exact inverse of OnGettingTeamBuff with no clamping, so a matched gain and loss leave
        /// each ratio where it started.
        /// </summary>
        public void OnLosingTeamBuff(RoleTeamBuffData teamBuff, RoleCpt target){
            switch(teamBuff.BuffEffect){
                case RoleBuffEffect.ExtraAmrAura:
                    target.RoleData.ArmourRatio -= teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.ReduceAmrAura:
                    target.RoleData.ArmourRatio += teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.ExtraPhysicAttackAura:
                    target.RoleData.PhysicAttackRatio -= teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.LowerPhysicAttackAura:
                    target.RoleData.PhysicAttackRatio += teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.ExtraMagicResAura:
                    target.RoleData.MagicResRatio -= teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.ReduceMagicResAura:
                    target.RoleData.MagicResRatio += teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.ExtraMagicAttackAura:
                    target.RoleData.MagicAttackRatio -= teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.LowerMagicAttackAura:
                    target.RoleData.MagicAttackRatio += teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.ExtraAttackSpeedAura:
                    target.RoleData.AttackSpeedRatio -= teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.LowerAttackSpeedAura:
                    target.RoleData.AttackSpeedRatio += teamBuff.BuffValue;
                    break;
                case RoleBuffEffect.LeechAura:
                    target.RoleData.DamageLeechRatio -= teamBuff.BuffValue;
                    break;
            }
        }
    }
}
