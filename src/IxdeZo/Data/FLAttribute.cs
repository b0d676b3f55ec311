/*
 * Holds six first-level attribute values and does the arithmetic on them: building them from a
 * colour row or from per-level growth, reading, writing and adding one attribute picked by
 * FLAttri, listing the non-zero ones, and summing or scaling whole sets. GetSLAttri turns a
 * finished set into combat attributes by looking each non-zero attribute up by its enum name in
 * CommonData's AttriConvertTable and adding the class's main-attribute bonus. GetAttriValue and
 * SetAttriValue use matching switches, so AddAttriValue is a read followed by a write of the same
 * field.
 */
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The six first-level attributes (strength, agility, intelligence, spirit, stamina, luck) of a
    /// hero, an equipment colour or the jewels; GetSLAttri converts them into combat attributes
    /// through the AttriCovertDataList table. A value type: HeroInfo uses its unsaved points
    /// without creating them and copies one attribute set into another by assignment.
    /// </summary>
    public struct FLAttribute
    {
        public float Strength;
        public float Agility;
        public float Intelligence;
        public float Spirit;
        public float Stamina;
        public float Luck;

        /// <summary>
        /// Leaves all six values at zero, the same as default(FLAttribute); Empty returns exactly
        /// this.
        /// </summary>
        public FLAttribute()
        {
        }

        /// <summary>
        /// The maximum colour attributes of one equipment quality level.
        /// </summary>
        public FLAttribute(ColorAttriData data)
        {
            Strength = data.Strength;
            Agility = data.Agility;
            Intelligence = data.Intelligence;
            Spirit = data.Spirit;
            Stamina = data.Stamina;
            Luck = data.Luck;
        }

        public static FLAttribute Empty()
        {
            return new FLAttribute();
        }

        /// <summary>
        /// The base attributes of a hero of the given level: the growth per level times the level.
        /// </summary>
        public static FLAttribute GetFromGrowth(FLAttriGrowth growth, int level, HeroType heroType)
        {
            // Each value is linear in level, e.g. StrGrowth 1.5 at level 20 gives Strength 30;
            // level 0 gives all zeros.
            FLAttribute attri = new FLAttribute();
            attri.Strength = growth.StrGrowth * level;
            attri.Agility = growth.AgiGrowth * level;
            attri.Intelligence = growth.IntGrowth * level;
            attri.Spirit = growth.SpiGrowth * level;
            attri.Stamina = growth.StaGrowth * level;
            attri.Luck = growth.LuckGrowth * level;
            return attri;
        }

        public float GetAttriValue(FLAttri attri)
        {
            switch (attri)
            {
                case FLAttri.Strength:
                    return Strength;
                case FLAttri.Agility:
                    return Agility;
                case FLAttri.Intelligence:
                    return Intelligence;
                case FLAttri.Spirit:
                    return Spirit;
                case FLAttri.Stamina:
                    return Stamina;
                // Any FLAttri value not matched above, including one outside the six named cases,
                // reads as Luck.
                default:
                    return Luck;
            }
        }

        public void SetAttriValue(FLAttri attri, float value)
        {
            switch (attri)
            {
                case FLAttri.Strength:
                    Strength = value;
                    break;
                case FLAttri.Agility:
                    Agility = value;
                    break;
                case FLAttri.Intelligence:
                    Intelligence = value;
                    break;
                case FLAttri.Spirit:
                    Spirit = value;
                    break;
                case FLAttri.Stamina:
                    Stamina = value;
                    break;
                // Unlike GetAttriValue there is no default branch, so a value outside the six
                // cases is ignored rather than written to Luck.
                case FLAttri.Luck:
                    Luck = value;
                    break;
            }
        }

        public void AddAttriValue(FLAttri attri, float value)
        {
            // Because FLAttribute is a struct, this changes only the variable it is called on;
            // calling it on a copy, such as a value returned by a property, leaves the source
            // unchanged.
            SetAttriValue(attri, GetAttriValue(attri) + value);
        }

        public void Clear()
        {
            // Same result as assigning new FLAttribute() to the variable.
            Strength = 0;
            Agility = 0;
            Intelligence = 0;
            Spirit = 0;
            Stamina = 0;
            Luck = 0;
        }

        /// <summary>
        /// The attributes that are not zero, in FLAttri order.
        /// </summary>
        public Dictionary<FLAttri, float> GetNonEmptyAttriList()
        {
            Dictionary<FLAttri, float> dic = new Dictionary<FLAttri, float>();
            foreach (FLAttri attri in System.Enum.GetValues(typeof(FLAttri)))
            {
                float value = GetAttriValue(attri);
                // Exact float comparison, so a small leftover such as 0.0001 is still listed.
                if (value != 0)
                {
                    dic.Add(attri, value);
                }
            }
            return dic;
        }

        /// <summary>
        /// Each first-level attribute adds its value times its row of the convert table to the
        /// combat attributes; the main attribute of the hero class (see HeroInfo.GetMainAttri) also
        /// adds ExtraAttackWhenMain per point to the attack of the class's damage type.
        /// </summary>
        public SLAttribute GetSLAttri(HeroType heroType)
        {
            SLAttribute sl = new SLAttribute();
            // The table is keyed by the FLAttri name, so each row key must spell Strength, Agility
            // and so on exactly as the enum does.
            Dictionary<string, AttriConvertData> table = Singleton<CommonData>.Instance.AttriConvertTable;
            foreach (FLAttri attri in System.Enum.GetValues(typeof(FLAttri)))
            {
                float value = GetAttriValue(attri);
                // Zero attributes are skipped before the lookup, so a table without a row for some
                // attribute throws KeyNotFoundException only when that attribute is non-zero.
                if (value == 0)
                {
                    continue;
                }
                AttriConvertData convert = table[attri.ToString()];
                sl.HP += value * convert.HP;
                sl.PhyAttack += value * convert.PhyAttack;
                sl.MagAttack += value * convert.MagAttack;
                sl.Critical += value * convert.Critical;
                sl.Armour += value * convert.Armour;
                sl.MagicRes += value * convert.MagicRes;
                sl.Dodge += value * convert.Dodge;
                sl.Hit += value * convert.Hit;
                sl.Tenacity += value * convert.Tenacity;
                sl.Arp += value * convert.Arp;
                sl.Mgp += value * convert.Mgp;
                // Worked example: an Archer with Agility 10 whose Agility row has PhyAttack 2 and
                // ExtraAttackWhenMain 1 gets PhyAttack 10 × 2 + 10 × 1 = 30.
                if (attri == GetMainAttri(heroType))
                {
                    // Warriors and Archers take the bonus as physical attack; every other class,
                    // Knight and Mage included, takes it as magic attack.
                    if (heroType == HeroType.Warrior || heroType == HeroType.Archer)
                    {
                        sl.PhyAttack += value * convert.ExtraAttackWhenMain;
                    }
                    else
                    {
                        sl.MagAttack += value * convert.ExtraAttackWhenMain;
                    }
                }
            }
            return sl;
        }

        static FLAttri GetMainAttri(HeroType heroType)
        {
            switch (heroType)
            {
                case HeroType.Knight:
                    return FLAttri.Spirit;
                case HeroType.Archer:
                    return FLAttri.Agility;
                case HeroType.Mage:
                    return FLAttri.Intelligence;
                // Warrior and any class not listed above use Strength.
                default:
                    return FLAttri.Strength;
            }
        }

        public static FLAttribute operator +(FLAttribute a, FLAttribute b)
        {
            // Adds field by field into a new value, so neither operand is changed.
            FLAttribute sum = new FLAttribute();
            sum.Strength = a.Strength + b.Strength;
            sum.Agility = a.Agility + b.Agility;
            sum.Intelligence = a.Intelligence + b.Intelligence;
            sum.Spirit = a.Spirit + b.Spirit;
            sum.Stamina = a.Stamina + b.Stamina;
            sum.Luck = a.Luck + b.Luck;
            return sum;
        }

        public static FLAttribute operator *(FLAttribute a, float scale)
        {
            // Scales every field by the same factor into a new value, e.g. Strength 10 times 0.5
            // gives 5.
            FLAttribute product = new FLAttribute();
            product.Strength = a.Strength * scale;
            product.Agility = a.Agility * scale;
            product.Intelligence = a.Intelligence * scale;
            product.Spirit = a.Spirit * scale;
            product.Stamina = a.Stamina * scale;
            product.Luck = a.Luck * scale;
            return product;
        }
    }
}
