/*
 * InitializePet ties the pet to its master's fight data, behaviour data and team, and keeps only
 * the skills that have an effect. Update casts those skills in turn on the master's current target
 * on one shared timer. LateUpdate then pins the pet at its offset from the master.
 */
using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.DataInterface;
using IxdeZo.Skill;
using UnityEngine;

namespace IxdeZo.Role
{
    /// <summary>
    /// A pet following its master (TargetRoleCpt) at OffsetToMaster. It is not attacked; every
    /// SkillInterval seconds it casts its next skill on its master's target, with its master's
    /// fight data.
    /// </summary>
    public class Pet : RoleCpt
    {
        public RoleCpt TargetRoleCpt;
        public Vector3 OffsetToMaster;
        public IPetData PetData;

        private List<RoleSkillData> petSkills = new List<RoleSkillData>();
        private int nextSkill = 0;
        private float skillTimer = 0;

        public void InitializePet(RoleCpt master, IPetData petData)
        {
            TargetRoleCpt = master;
            PetData = petData;
            // Sharing the master's RoleData means the pet's skill hits are worked out from the
            // master's stats.
            RoleData = master.RoleData;
            RoleBehaviorData = master.RoleBehaviorData;
            TeamID = master.TeamID;
            RoleFxCpt = gameObject.AddComponent<RoleFxCpt>();
            foreach (ISkillData skill in petData.MySkillList)
            {
                // Assist attributes (no effect) are bonuses PetManager reads, not skills to cast.
                if (skill.SkillEffect == RoleSkillEffect.None)
                {
                    continue;
                }
                RoleSkillData sd = new RoleSkillData();
                sd.Init(skill);
                petSkills.Add(sd);
            }
        }

        public override void Update()
        {
            // While the master is missing, dead or has its AI off, or the pet has no castable
            // skill, the timer stands still, so waiting time is not saved up.
            if (TargetRoleCpt == null || TargetRoleCpt.IsDead || !TargetRoleCpt.IsAIOn || petSkills.Count == 0)
            {
                return;
            }
            RoleCpt target = TargetRoleCpt.CurrentTarget();
            if (target == null || target.RoleData == null || !target.RoleData.ALive)
            {
                return;
            }
            // The timer advances only while the master has a live target.
            skillTimer += Time.deltaTime;
            if (skillTimer >= PetData.SkillInterval)
            {
                // The timer resets to zero rather than losing one interval, so any overshoot past
                // SkillInterval is dropped.
                skillTimer = 0;
                RoleSkillData sd = petSkills[nextSkill];
                // Skills are cast in a round robin: with three skills the order is 0, 1, 2, 0. The
                // guard above keeps Count above zero here.
                nextSkill = (nextSkill + 1) % petSkills.Count;
                RoleDataManager.Instance.ProcessSkillHit(new SkillMessage(sd.SkillBaseData.SkillName, this, target, sd, 0));
            }
        }

        public void LateUpdate()
        {
            if (TargetRoleCpt != null)
            {
                // Running in LateUpdate places the pet after the master's own Update has moved it
                // this frame.
                transform.position = TargetRoleCpt.transform.position + OffsetToMaster;
            }
        }

        /// <summary>
        /// The pet picks no target of its own; it takes whatever its master is attacking.
        /// </summary>
        public override RoleCpt CurrentTarget()
        {
            return TargetRoleCpt != null ? TargetRoleCpt.CurrentTarget() : null;
        }
    }
}
