using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.DataInterface;
using IxdeZo.Skill;
using UnityEngine;

namespace IxdeZo.Role
{
    /// <summary>
    /// A role on the field: its fight data, its side (TeamID), its pets and its skills. Its AICpt
    /// moves and attacks; when RoleDataManager marks it dead, RoleManager handles the death.
    /// </summary>
    public class RoleCpt : MonoBehaviour
    {
        /// <summary>
        /// The fight data; null for a ghost hero, which only walks around.
        /// </summary>
        public RoleData RoleData;
        public IRoleBehaviorData RoleBehaviorData;
        public RoleFxCpt RoleFxCpt;
        public int TeamID;
        public string OwnerName = "";
        public bool m_LifeBarOn = true;
        public Dictionary<int, Pet> Pets = new Dictionary<int, Pet>();

        /// <summary>
        /// Whether the role's AI may move and attack; StartAI/StopAI and AttackOff set it.
        /// </summary>
        public bool IsAIOn = true;
        public bool IsDead = false;

        private float stunAbleTime = 0;
        private bool isRecycled = false;

        /// <summary>
        /// A hit can stun again only this many seconds after the role's last stun.
        /// </summary>
        private const float StunCoolDown = 3f;

        public void Initialize(IRoleBehaviorData data, int teamId)
        {
            RoleBehaviorData = data;
            RoleData = data as RoleData;
            TeamID = teamId;
            RoleFxCpt = gameObject.AddComponent<RoleFxCpt>();
        }

        public bool IsStuned
        {
            get { return RoleBuffManager.Instance.GetAnExistBuff(RoleBuffEffect.Stuned, this) != null; }
        }

        public virtual void Update()
        {
            if (RoleData == null || IsDead)
            {
                return;
            }
            foreach (RoleSkillData skill in RoleData.Skills)
            {
                if (skill.SkillCDRemain > 0)
                {
                    skill.SkillCDRemain -= Time.deltaTime;
                }
            }
            if (!RoleData.IsRoleAlive)
            {
                IsDead = true;
                RoleManager.Instance.OnRoleDie(this);
            }
        }

        public void StartAI()
        {
            IsAIOn = true;
        }

        public void StopAI()
        {
            IsAIOn = false;
        }

        public void AttackOff()
        {
            IsAIOn = false;
        }

        /// <summary>
        /// Casts a skill on the role's current target when its cooldown is over: healing skills on
        /// itself, the others through RoleDataManager's skill hit.
        /// </summary>
        public void TriggerSkill(RoleSkillData sd)
        {
            if (RoleData == null || IsDead || !sd.IsAbleToTrigger || sd.SkillCDRemain > 0 || IsStuned)
            {
                return;
            }
            if (Singleton<RoleSkillAndTalentManager>.Instance.IsHealSkill(sd.SkillBaseData.SkillEffect))
            {
                RoleDataManager.Instance.ProcessSkillSelf(new SkillMessage(sd.SkillBaseData.SkillName, this, this, sd, 0));
            }
            else
            {
                RoleCpt target = CurrentTarget();
                if (target == null)
                {
                    return;
                }
                RoleDataManager.Instance.ProcessSkillHit(new SkillMessage(sd.SkillBaseData.SkillName, this, target, sd, 0));
            }
            sd.SkillCDRemain = sd.SkillCDInGame;
        }

        public virtual RoleCpt CurrentTarget()
        {
            AI.AICpt ai = GetComponent<AI.AICpt>();
            return ai != null ? ai.Target : null;
        }

        public void InitializePets()
        {
            if (RoleData == null || RoleData.Mydata.MyPetList == null)
            {
                return;
            }
            foreach (IPetData petData in RoleData.Mydata.MyPetList)
            {
                if (!Pets.ContainsKey(petData.PetID))
                {
                    Pets.Add(petData.PetID, RoleManager.Instance.CreatePet(this, petData));
                }
            }
        }

        /// <summary>
        /// Takes the pets again after the player changed them.
        /// </summary>
        public void UpdatePets()
        {
            RecyclePets();
            InitializePets();
        }

        private void RecyclePets()
        {
            foreach (Pet pet in new List<Pet>(Pets.Values))
            {
                pet.Recycle();
            }
            Pets.Clear();
        }

        public void UpdateOwerName()
        {
            gameObject.name = RoleBehaviorData.RoleName + "(" + OwnerName + ")";
        }

        /// <summary>
        /// For a time the role cannot take damage nor die (a reborn).
        /// </summary>
        public void TriggerFakeDead(float time)
        {
            StartCoroutine(FakeDead(time));
        }

        private IEnumerator FakeDead(float time)
        {
            RoleData.IsUnderFakeDead = true;
            yield return new WaitForSeconds(time);
            RoleData.IsUnderFakeDead = false;
        }

        /// <summary>
        /// Pushes the role away from the attacker by distance.
        /// </summary>
        public void ForceBack(RoleCpt from, float distance, float time)
        {
            Vector3 dir = transform.position - from.transform.position;
            dir.y = 0;
            if (dir.sqrMagnitude > 0)
            {
                transform.position += dir.normalized * distance;
            }
        }

        /// <summary>
        /// The caster of a knock-back skill steps back by distance from its target.
        /// </summary>
        public void UseForceBackSkill(int distance)
        {
            transform.position -= transform.forward * distance;
        }

        public bool CanTriggerStun()
        {
            return Time.time >= stunAbleTime;
        }

        public void TriggerStun()
        {
            stunAbleTime = Time.time + StunCoolDown;
        }

        /// <summary>
        /// Takes the role (and its pets and buffs) off the field.
        /// </summary>
        public virtual void Recycle()
        {
            // A pet is recycled with its master; a later call for it (ResetGame's copy of the
            // role list) finds it gone.
            if (isRecycled)
            {
                return;
            }
            isRecycled = true;
            RecyclePets();
            RoleManager.Instance.RemoveRole(this);
            RoleBuffManager.Instance.LoseAllBuffs(this);
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}
