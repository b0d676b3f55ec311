namespace IxdeZo.UI
{
    /// <summary>
    /// Window keys shared by the equipment popups, so they open and close each other by one name.
    /// </summary>
    public static class UIEnum
    {
        public const string ChangeEquipPopup = "ChangeEquipPopup";
        public const string EquipDetailPopup = "EquipDetailPopup";
        public const string JewelEquipDetailPopup = "JewelEquipDetailPopup";
        public const string RefinePopup = "RefinePopup";
    }
}
