/*
 * Wraps one artifact a hero holds, pairing its saved flags (ArtifactSaveData) with its config row
 * looked up by id in ArtifactManager. Attributes are addressed by index 1 to 4 through small
 * switch getters. CanActivate and CanDouble read the owner's dungeon progress and refine levels.
 * Activate writes flags through Set, saves through the owner and raises the change events.
 * GetFinalAttribute sums the activated attributes into one SLAttribute for the hero's final
 * attributes.
 */
using System;

namespace IxdeZo.Data
{
    /// <summary>
    /// An artifact a hero holds: its config row (ArtifactData) and saved state. Its activated
    /// attributes add to the hero's final attributes, doubled ones twice.
    /// </summary>
    public class ArtifactInfo
    {
        ArtifactSaveData saveData;
        ArtifactData data;
        HeroInfo owner;

        public ArtifactInfo(ArtifactSaveData saveData)
        {
            this.saveData = saveData;
            // Throws KeyNotFoundException when the id has no config row; that dictionary is filled
            // by ArtifactManager.InitLocalData.
            data = Singleton<ArtifactManager>.Instance.ArtifactDataDic[saveData.Id];
        }

        public int Id
        {
            get { return saveData.Id; }
        }

        public string Name
        {
            get { return data.Name; }
        }

        /// <summary>
        /// The hero whose dungeons and refines the conditions look at; the current hero unless set.
        /// </summary>
        public void SetOwner(HeroInfo hero)
        {
            owner = hero;
        }

        HeroInfo Owner
        {
            // Falls back to User.Me.CurHero on every read, so without SetOwner the checks follow
            // whichever hero is current at that moment.
            get { return owner != null ? owner : User.Me.CurHero; }
        }

        /// <summary>
        /// Some attribute is not activated yet and its dungeon level has been cleared.
        /// </summary>
        public bool CanActivate
        {
            get
            {
                for (int i = 1; i <= 4; i++)
                {
                    if (CanActivateAttri(i))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        bool CanActivateAttri(int i)
        {
            // The comparison is strictly greater: with ActivateNeed 3, a pass value of 4 allows
            // activation and 3 does not.
            return !IsActivate(i) && Owner.DungeonPassList[data.DungeonId] > ActivateNeed(i);
        }

        /// <summary>
        /// Some activated attribute is not doubled yet and the hero's refine levels reach its need.
        /// </summary>
        public bool CanDouble
        {
            get
            {
                for (int i = 1; i <= 4; i++)
                {
                    if (CanDoubleAttri(i))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        bool CanDoubleAttri(int i)
        {
            // The need is compared with the sum over all refine positions: levels 2, 3 and 5 give
            // 10, which meets a DoubleNeed of 10.
            int refineLevel = 0;
            foreach (RefineInfo refine in Owner.PosRefineData.Values)
            {
                refineLevel += refine.CurLevel;
            }
            return IsActivate(i) && !IsDouble(i) && refineLevel >= DoubleNeed(i);
        }

        /// <summary>
        /// Activates every attribute that CanActivate counts, or with isDouble doubles every one
        /// that CanDouble counts; then saves the hero's artifacts and raises "ArtifactActivate".
        /// </summary>
        public void Activate(bool isDouble)
        {
            // Each index is checked on its own, so setting one flag inside the loop does not
            // change the check for the others.
            for (int i = 1; i <= 4; i++)
            {
                if (isDouble ? CanDoubleAttri(i) : CanActivateAttri(i))
                {
                    // Adding 4 maps indexes 1 to 4 onto the double flags 5 to 8 of Set.
                    Set(isDouble ? i + 4 : i);
                }
            }
            // Saving and both events happen even when no attribute qualified.
            Owner.SaveArtifactData();
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "ArtifactActivate");
            // "Attri" matches the PowerChangeTriggerEnum member name.
            Singleton<TotalPowerChangeEvent>.Instance.OnValueChange(null, null, "Attri");
        }

        /// <summary>
        /// Sets flag n: 1 to 4 activate attributes 1 to 4, 5 to 8 double them.
        /// </summary>
        void Set(int n)
        {
            switch (n)
            {
                case 1: saveData.IsActivateAttri1 = true; break;
                case 2: saveData.IsActivateAttri2 = true; break;
                case 3: saveData.IsActivateAttri3 = true; break;
                case 4: saveData.IsActivateAttri4 = true; break;
                case 5: saveData.IsDoubleAttri1 = true; break;
                case 6: saveData.IsDoubleAttri2 = true; break;
                case 7: saveData.IsDoubleAttri3 = true; break;
                // Any n other than 1 to 7 lands here and sets the fourth double flag.
                default: saveData.IsDoubleAttri4 = true; break;
            }
        }

        public SLAttribute GetFinalAttribute()
        {
            SLAttribute attribute = new SLAttribute();
            for (int i = 1; i <= 4; i++)
            {
                if (IsActivate(i))
                {
                    // Enum.Parse throws ArgumentException when the config name is not an SLAttri
                    // member.
                    SLAttri attri = (SLAttri)Enum.Parse(typeof(SLAttri), Attri(i));
                    // A doubled attribute adds twice its value: Value 15 adds 30.
                    attribute.AddAttriValue(attri, IsDouble(i) ? Value(i) * 2 : Value(i));
                }
            }
            return attribute;
        }

        public ArtifactSaveData GetSaveData()
        {
            return saveData;
        }

        /// <summary>
        /// This and the getters below treat any index other than 1 to 3, including 0 or 5, as index
        /// 4.
        /// </summary>
        public bool IsActivate(int i)
        {
            switch (i)
            {
                case 1: return saveData.IsActivateAttri1;
                case 2: return saveData.IsActivateAttri2;
                case 3: return saveData.IsActivateAttri3;
                default: return saveData.IsActivateAttri4;
            }
        }

        public bool IsDouble(int i)
        {
            switch (i)
            {
                case 1: return saveData.IsDoubleAttri1;
                case 2: return saveData.IsDoubleAttri2;
                case 3: return saveData.IsDoubleAttri3;
                default: return saveData.IsDoubleAttri4;
            }
        }

        public string Attri(int i)
        {
            switch (i)
            {
                case 1: return data.Attri1;
                case 2: return data.Attri2;
                case 3: return data.Attri3;
                default: return data.Attri4;
            }
        }

        public float Value(int i)
        {
            switch (i)
            {
                case 1: return data.Value1;
                case 2: return data.Value2;
                case 3: return data.Value3;
                default: return data.Value4;
            }
        }

        public int ActivateNeed(int i)
        {
            switch (i)
            {
                case 1: return data.ActivateNeed1;
                case 2: return data.ActivateNeed2;
                case 3: return data.ActivateNeed3;
                default: return data.ActivateNeed4;
            }
        }

        public int DoubleNeed(int i)
        {
            switch (i)
            {
                case 1: return data.DoubleNeed1;
                case 2: return data.DoubleNeed2;
                case 3: return data.DoubleNeed3;
                default: return data.DoubleNeed4;
            }
        }
    }
}
