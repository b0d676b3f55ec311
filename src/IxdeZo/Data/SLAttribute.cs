/*
 * Holds twelve combat attribute values for one source. The constructors copy the values from an
 * equipment row, a refine row or a pet, and any field they do not set stays zero. GetAttriValue
 * and AddAttriValue reach a field through its SLAttri value, and GetNonEmptyAttriList uses them to
 * list the nonzero entries. The + operator adds two sets field by field into a new object, which
 * is how several sources are summed.
 */
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The combat (second-level) attributes of a hero, an equipment, a refine step, a pet or an
    /// artifact; they add up into HeroInfo.FinalAttribute.
    /// </summary>
    public class SLAttribute
    {
        public float HP;
        public float PhyAttack;
        public float MagAttack;
        public float Critical;
        public float Armour;
        public float MagicRes;
        public float Dodge;
        public float Hit;
        public float Tenacity;
        public float Arp;
        public float Mgp;
        /// <summary>
        /// None of the constructors sets AttackSpeed, so it changes only through AddAttriValue or
        /// the + operator.
        /// </summary>
        public float AttackSpeed;

        public SLAttribute()
        {
        }

        /// <summary>
        /// The base attributes of an equipment row.
        /// </summary>
        public SLAttribute(EquipData data)
        {
            // AttackSpeed is not copied here, so an equipment set starts with AttackSpeed 0.
            HP = data.HP;
            PhyAttack = data.PhyAttack;
            MagAttack = data.MagAttack;
            Critical = data.Critical;
            Armour = data.Armour;
            MagicRes = data.MagicRes;
            Dodge = data.Dodge;
            Hit = data.Hit;
            Tenacity = data.Tenacity;
            Arp = data.Arp;
            Mgp = data.Mgp;
        }

        /// <summary>
        /// The growth of one refine bracket.
        /// </summary>
        public SLAttribute(RefineAttriData data)
        {
            HP = data.HP;
            PhyAttack = data.PhyAttack;
            MagAttack = data.MagAttack;
            Critical = data.Critical;
            Armour = data.Armour;
            MagicRes = data.MagicRes;
            Dodge = data.Dodge;
            Hit = data.Hit;
            Tenacity = data.Tenacity;
            Arp = data.Arp;
            Mgp = data.Mgp;
        }

        /// <summary>
        /// What a pet in a slot gives its hero: its HP, and its attack to both kinds of attack, so
        /// it counts whatever damage type the hero has.
        /// </summary>
        public SLAttribute(PetInfo pet)
        {
            // The pet's FinalAttack goes into both attack fields. A sum that includes the pet
            // therefore gains that amount in PhyAttack and in MagAttack, and every other field
            // stays zero.
            HP = pet.FinalHp;
            PhyAttack = pet.FinalAttack;
            MagAttack = pet.FinalAttack;
        }

        public float GetAttriValue(SLAttri attri)
        {
            switch (attri)
            {
                case SLAttri.HP:
                    return HP;
                case SLAttri.PhyAttack:
                    return PhyAttack;
                case SLAttri.MagAttack:
                    return MagAttack;
                case SLAttri.Armour:
                    return Armour;
                case SLAttri.MagicRes:
                    return MagicRes;
                case SLAttri.Hit:
                    return Hit;
                case SLAttri.Dodge:
                    return Dodge;
                case SLAttri.Critical:
                    return Critical;
                case SLAttri.Tenacity:
                    return Tenacity;
                case SLAttri.Arp:
                    return Arp;
                case SLAttri.Mgp:
                    return Mgp;
                // Any SLAttri value not listed above, AttackSpeed included, returns AttackSpeed.
                default:
                    return AttackSpeed;
            }
        }

        public void AddAttriValue(SLAttri attri, float value)
        {
            // An SLAttri value that matches no case changes nothing.
            switch (attri)
            {
                case SLAttri.HP:
                    HP += value;
                    break;
                case SLAttri.PhyAttack:
                    PhyAttack += value;
                    break;
                case SLAttri.MagAttack:
                    MagAttack += value;
                    break;
                case SLAttri.Armour:
                    Armour += value;
                    break;
                case SLAttri.MagicRes:
                    MagicRes += value;
                    break;
                case SLAttri.Hit:
                    Hit += value;
                    break;
                case SLAttri.Dodge:
                    Dodge += value;
                    break;
                case SLAttri.Critical:
                    Critical += value;
                    break;
                case SLAttri.Tenacity:
                    Tenacity += value;
                    break;
                case SLAttri.Arp:
                    Arp += value;
                    break;
                case SLAttri.Mgp:
                    Mgp += value;
                    break;
                case SLAttri.AttackSpeed:
                    AttackSpeed += value;
                    break;
            }
        }

        /// <summary>
        /// The attributes that are not zero, in SLAttri order.
        /// </summary>
        public Dictionary<SLAttri, float> GetNonEmptyAttriList()
        {
            Dictionary<SLAttri, float> dic = new Dictionary<SLAttri, float>();
            foreach (SLAttri attri in System.Enum.GetValues(typeof(SLAttri)))
            {
                float value = GetAttriValue(attri);
                // The comparison is exact, so tiny leftovers such as 0.0001 and negative values
                // are kept, and only a value of exactly zero is left out.
                if (value != 0)
                {
                    dic.Add(attri, value);
                }
            }
            return dic;
        }

        /// <summary>
        /// Returns a new object and leaves both operands unchanged; a null operand throws
        /// NullReferenceException. For example, HP 100 plus HP 50 gives HP 150. Writing x += y uses
        /// this operator, so x then points to a new instance and other references to the old one
        /// still see the old values.
        /// </summary>
        public static SLAttribute operator +(SLAttribute a, SLAttribute b)
        {
            SLAttribute sum = new SLAttribute();
            sum.HP = a.HP + b.HP;
            sum.PhyAttack = a.PhyAttack + b.PhyAttack;
            sum.MagAttack = a.MagAttack + b.MagAttack;
            sum.Critical = a.Critical + b.Critical;
            sum.Armour = a.Armour + b.Armour;
            sum.MagicRes = a.MagicRes + b.MagicRes;
            sum.Dodge = a.Dodge + b.Dodge;
            sum.Hit = a.Hit + b.Hit;
            sum.Tenacity = a.Tenacity + b.Tenacity;
            sum.Arp = a.Arp + b.Arp;
            sum.Mgp = a.Mgp + b.Mgp;
            sum.AttackSpeed = a.AttackSpeed + b.AttackSpeed;
            return sum;
        }
    }
}
