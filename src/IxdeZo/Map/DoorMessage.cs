using com.alriro.lib.core;

namespace IxdeZo.Map
{
    /// <summary>
    /// A hero went through a door.
    /// </summary>
    public class DoorMessage : BaseMessage
    {
        public DoorObj Door;

        public DoorMessage(DoorObj door)
        {
            Door = door;
        }
    }
}
