using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The artifact config (LocalData.ArtifactDataList) by id and by the dungeon that unlocks it.
    /// </summary>
    public class ArtifactManager : Singleton<ArtifactManager>
    {
        public Dictionary<int, ArtifactData> ArtifactDataDic = new Dictionary<int, ArtifactData>();

        public override void InitLocalData()
        {
            ArtifactDataDic.Clear();
            foreach (ArtifactData data in MonoSingleton<LocalData>.Instance.ArtifactDataList)
            {
                ArtifactDataDic.Add(data.Id, data);
            }
        }

        /// <summary>
        /// A new artifact, level 1 with nothing activated, for the dungeon; throws for a dungeon
        /// without one.
        /// </summary>
        public ArtifactInfo GetArtifactByDungeonId(int dungeonId)
        {
            foreach (ArtifactData data in ArtifactDataDic.Values)
            {
                if (data.DungeonId == dungeonId)
                {
                    return new ArtifactInfo(new ArtifactSaveData { Id = data.Id, Level = 1 });
                }
            }
            throw new KeyNotFoundException("No artifact for dungeon " + dungeonId);
        }
    }
}
