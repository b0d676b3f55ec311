using System.Collections;
using LitJson;

namespace IxdeZo.Data
{
    /// <summary>
    /// The game announcement that the AnnouncementPopup shows: it comes with the selectHero reply
    /// (key "announcement" {title, content}) and again whenever the server pushes an
    /// "announcement" event.
    /// </summary>
    public class AnnouncementManager : Singleton<AnnouncementManager>
    {
        public string Title = string.Empty;
        public string Content = string.Empty;

        public override void InitEventListener()
        {
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
        }

        void OnServerMessage(string eventName, JsonData data)
        {
            if (eventName == "announcement")
            {
                SetAnnouncement(data);
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "NewAnnouncement");
            }
        }

        /// <summary>
        /// Takes the announcement of the login reply; a reply without one keeps the last.
        /// </summary>
        public void GetAnnouncementWhenLogin(JsonData data)
        {
            if (((IDictionary)data).Contains("announcement"))
            {
                SetAnnouncement(data["announcement"]);
            }
        }

        void SetAnnouncement(JsonData data)
        {
            Title = data["title"].ToString();
            Content = data["content"].ToString();
        }
    }
}
