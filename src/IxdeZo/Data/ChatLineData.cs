namespace IxdeZo.Data
{
    /// <summary>
    /// One chat message: who sent it (name, VIP level, hero UUID) and its text; iscached marks
    /// lines from the room's record that a fresh record replaces.
    /// </summary>
    public class ChatLineData
    {
        public string SenderName;
        public int SendUserLevel;
        public string Content;
        public int SenderUUID;
        public bool iscached;

        public ChatLineData(string senderName, int sendUserLevel, string content, int senderUUID)
        {
            SenderName = senderName;
            SendUserLevel = sendUserLevel;
            Content = content;
            SenderUUID = senderUUID;
        }
    }
}
