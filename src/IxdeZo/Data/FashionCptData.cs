namespace IxdeZo.Data
{
    /// <summary>
    /// The fashion piece (PosId, 0 for none) worn in each slot, as the fashion component of a role
    /// model shows it.
    /// </summary>
    public class FashionCptData
    {
        public int helmetID;
        public int maskID;
        public int bracerID;
        public int weaponID;
        public int beltID;
        public int wingID;
        public int bodyID;
    }
}
