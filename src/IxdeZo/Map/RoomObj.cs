using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.Map
{
    /// <summary>
    /// A room of the map; the heroes walk from a room to one of its NextRooms.
    /// </summary>
    public class RoomObj : MonoBehaviour
    {
        public RoomData Data;
        public List<RoomObj> NextRooms = new List<RoomObj>();

        public void Initialize(RoomData data)
        {
            Data = data;
            transform.position = data.Position;
        }

        /// <summary>
        /// A random next room, other than the one come from when there is a choice.
        /// </summary>
        public RoomObj GetNextRoom(RoomObj from)
        {
            List<RoomObj> choices = NextRooms.FindAll(r => r != from);
            if (choices.Count == 0)
            {
                choices = NextRooms;
            }
            return choices[Random.Range(0, choices.Count)];
        }
    }
}
