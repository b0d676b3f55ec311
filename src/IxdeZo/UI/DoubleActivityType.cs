namespace IxdeZo.UI
{
    /// <summary>
    /// The kind of double or discount activity a DoublePageUI shows; set on the page's view.
    /// </summary>
    public enum DoubleActivityType
    {
        DoubleDungeon,
        DoubleSecret,
        DoublePvp,
        GeniusDiscount,
        PetDiscount,
        MakeDiscount,
    }
}
