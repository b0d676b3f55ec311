namespace IxdeZo.Data
{
    /// <summary>
    /// A chat room in the room list: its id, name and how crowded it is.
    /// </summary>
    public class ChatRoomData
    {
        public int ID;
        public string RoomName;
        public ChatRoomStatus RoomStatus;

        public ChatRoomData(int id, string roomName, ChatRoomStatus roomStatus)
        {
            ID = id;
            RoomName = roomName;
            RoomStatus = roomStatus;
        }
    }
}
