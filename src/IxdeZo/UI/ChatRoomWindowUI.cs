using System.Collections;
using FensaVel.UI;

namespace IxdeZo.UI
{
    /// <summary>
    /// The chat window's entry in the window table: opening it opens the chat (ChatRoomBaseWindowUI
    /// on the same object), whose close button hides the window again.
    /// </summary>
    public class ChatRoomWindowUI : MMUIBaseWindow
    {
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            GetComponent<ChatRoomBaseWindowUI>().Open();
        }
    }
}
