using System;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of an artifact (LocalData.ArtifactDataList): the dungeon whose first clear
    /// unlocks it and its four attributes. Attribute i is an SLAttri name with its value; it can be
    /// activated once level ActivateNeed of the dungeon is cleared, and doubled once the hero's
    /// refine levels add up to DoubleNeed.
    /// </summary>
    [Serializable]
    public class ArtifactData
    {
        public int Id;
        public int DungeonId;
        public string Name;
        public string Attri1;
        public float Value1;
        public int ActivateNeed1;
        public int DoubleNeed1;
        public string Attri2;
        public float Value2;
        public int ActivateNeed2;
        public int DoubleNeed2;
        public string Attri3;
        public float Value3;
        public int ActivateNeed3;
        public int DoubleNeed3;
        public string Attri4;
        public float Value4;
        public int ActivateNeed4;
        public int DoubleNeed4;
    }
}
