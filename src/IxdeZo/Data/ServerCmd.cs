namespace IxdeZo.Data
{
    /// <summary>
    /// Event names of the mail requests and replies; each name's text is the server event name.
    /// </summary>
    public class ServerCmd
    {
        public const string getMailList = "getMailList";
        public const string receiveMailReward = "receiveMailReward";
        public const string batchReceive = "batchReceive";
        public const string newMail = "newMail";
    }
}
