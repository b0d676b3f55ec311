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
            data = Singleton<ArtifactManager>.Instance.ArtifactDataDic[saveData.Id];
        }

        public int Id
        {
            get { return saveData.Id; }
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
            get { return owner != null ? owner : User.Me.CurHero; }
        }

        /// <summary>
        /// Some attribute is not activated yet and its dungeon level has been cleared.
        /// </summary>
        public bool CanActivate
        {
            get
            {
                int passed = Owner.DungeonPassList[data.DungeonId];
                for (int i = 1; i <= 4; i++)
                {
                    if (!IsActivate(i) && passed > ActivateNeed(i))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Some activated attribute is not doubled yet and the hero's refine levels reach its need.
        /// </summary>
        public bool CanDouble
        {
            get
            {
                int refineLevel = 0;
                foreach (RefineInfo refine in Owner.PosRefineData.Values)
                {
                    refineLevel += refine.CurLevel;
                }
                for (int i = 1; i <= 4; i++)
                {
                    if (IsActivate(i) && !IsDouble(i) && refineLevel >= DoubleNeed(i))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public SLAttribute GetFinalAttribute()
        {
            SLAttribute attribute = new SLAttribute();
            for (int i = 1; i <= 4; i++)
            {
                if (IsActivate(i))
                {
                    SLAttri attri = (SLAttri)Enum.Parse(typeof(SLAttri), Attri(i));
                    attribute.AddAttriValue(attri, IsDouble(i) ? Value(i) * 2 : Value(i));
                }
            }
            return attribute;
        }

        public ArtifactSaveData GetSaveData()
        {
            return saveData;
        }

        bool IsActivate(int i)
        {
            switch (i)
            {
                case 1: return saveData.IsActivateAttri1;
                case 2: return saveData.IsActivateAttri2;
                case 3: return saveData.IsActivateAttri3;
                default: return saveData.IsActivateAttri4;
            }
        }

        bool IsDouble(int i)
        {
            switch (i)
            {
                case 1: return saveData.IsDoubleAttri1;
                case 2: return saveData.IsDoubleAttri2;
                case 3: return saveData.IsDoubleAttri3;
                default: return saveData.IsDoubleAttri4;
            }
        }

        string Attri(int i)
        {
            switch (i)
            {
                case 1: return data.Attri1;
                case 2: return data.Attri2;
                case 3: return data.Attri3;
                default: return data.Attri4;
            }
        }

        float Value(int i)
        {
            switch (i)
            {
                case 1: return data.Value1;
                case 2: return data.Value2;
                case 3: return data.Value3;
                default: return data.Value4;
            }
        }

        int ActivateNeed(int i)
        {
            switch (i)
            {
                case 1: return data.ActivateNeed1;
                case 2: return data.ActivateNeed2;
                case 3: return data.ActivateNeed3;
                default: return data.ActivateNeed4;
            }
        }

        int DoubleNeed(int i)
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
