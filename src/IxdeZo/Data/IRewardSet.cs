namespace IxdeZo.Data
{
    /// <summary>
    /// A reward icon that can show one CommonRewardData; the reward prefabs carry a component
    /// implementing it, so callers can fill any of them through GetComponent&lt;IRewardSet&gt;().
    /// </summary>
    public interface IRewardSet
    {
        void SetThisRewardInfo(CommonRewardData reward);
    }
}
