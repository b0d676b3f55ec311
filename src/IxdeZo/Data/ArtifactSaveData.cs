using System;

namespace IxdeZo.Data
{
    /// <summary>
    /// Saved state of one artifact: its id and level, and which of its four attributes are
    /// activated and doubled.
    /// </summary>
    [Serializable]
    public class ArtifactSaveData
    {
        public int Id;
        public int Level;
        public bool IsActivateAttri1;
        public bool IsActivateAttri2;
        public bool IsActivateAttri3;
        public bool IsActivateAttri4;
        public bool IsDoubleAttri1;
        public bool IsDoubleAttri2;
        public bool IsDoubleAttri3;
        public bool IsDoubleAttri4;
    }
}
