using System;

namespace IxdeZo.Data
{
    /// <summary>
    /// An entry of a weighted draw: Id names the result, Weight its share of the draw.
    /// </summary>
    [Serializable]
    public class RandomObject
    {
        public int Id;
        public int Weight;
    }
}
