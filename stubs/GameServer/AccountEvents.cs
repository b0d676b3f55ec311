// The stand-in game server: the game announcement that the selectHero reply carries.
using LitJson;

namespace GameServer
{
    public partial class GameState
    {
        /// <summary>The announcement a hero reads on entering the game; a test may set another.</summary>
        public string AnnouncementTitle = "公告";
        public string AnnouncementContent = "欢迎来到游戏！";

        /// <summary>The selectHero reply's "announcement": {title, content}.</summary>
        public JsonData Announcement()
        {
            var announcement = new JsonData();
            announcement["title"] = AnnouncementTitle;
            announcement["content"] = AnnouncementContent;
            return announcement;
        }
    }
}
