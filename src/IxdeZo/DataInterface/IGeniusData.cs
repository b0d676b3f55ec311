using IxdeZo.Data;

namespace IxdeZo.DataInterface
{
    /// <summary>
    /// A talent of a role: its kind and value.
    /// </summary>
    public interface IGeniusData
    {
        GeniusType GeniusType { get; }
        float GeniusValue { get; }
    }
}
