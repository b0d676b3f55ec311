using IxdeZo.DataInterface;

namespace IxdeZo.Data
{
    /// <summary>
    /// The answer to a ghost (invader) request: whether one was found, its owner's name and its
    /// hero.
    /// </summary>
    public class GetGhostResponse
    {
        public bool IsSuccess;
        public string UserName;
        public IRoleBehaviorData GhostHeroData;

        public GetGhostResponse(bool isSuccess, string userName, IRoleBehaviorData ghostHeroData)
        {
            IsSuccess = isSuccess;
            UserName = userName;
            GhostHeroData = ghostHeroData;
        }
    }
}
