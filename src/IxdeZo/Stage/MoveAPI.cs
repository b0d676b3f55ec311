using System.Collections.Generic;
using IxdeZo.Map;
using UnityEngine;

namespace IxdeZo.Stage
{
    /// <summary>
    /// Places and routes roles on the map that MapBuilder built: born points, the rooms a hero or
    /// ghost walks to, and the points where enemies appear. _currentRoom and _targetRoom are the
    /// rooms of the last pick.
    /// </summary>
    public class MoveAPI
    {
        public static List<RoomObj> Rooms = new List<RoomObj>();
        public static RoomObj _currentRoom;
        public static RoomObj _targetRoom;

        /// <summary>
        /// Enemies appear on this many points of a room, at these distances from its middle.
        /// </summary>
        private const int EnemyPointCount = 10;
        private const float EnemyNear = 3f;
        private const float EnemyFar = 7f;

        public static Vector3 GetBornPointByRandomRoom()
        {
            _currentRoom = Rooms[Random.Range(0, Rooms.Count)];
            return _currentRoom.transform.position;
        }

        /// <summary>
        /// A random room and a next room to walk to from it.
        /// </summary>
        public static Vector3 GetRandomRoomPoint()
        {
            _currentRoom = Rooms[Random.Range(0, Rooms.Count)];
            _targetRoom = _currentRoom.GetNextRoom(null);
            return _currentRoom.transform.position;
        }

        /// <summary>
        /// The room next to the one nearest to position.
        /// </summary>
        public static RoomObj GetNextRoom(Vector3 position)
        {
            RoomObj nearest = Rooms[0];
            foreach (RoomObj room in Rooms)
            {
                if ((room.transform.position - position).sqrMagnitude < (nearest.transform.position - position).sqrMagnitude)
                {
                    nearest = room;
                }
            }
            _currentRoom = nearest;
            _targetRoom = nearest.GetNextRoom(null);
            return _targetRoom;
        }

        /// <summary>
        /// Points in front of a hero that enters the room, spread from near to far.
        /// </summary>
        public static List<Vector3> GetEnemyPoints(RoomObj room, Vector3 forward)
        {
            List<Vector3> points = new List<Vector3>();
            float baseAngle = (float)System.Math.Atan2(forward.z, forward.x);
            for (int i = 0; i < EnemyPointCount; i++)
            {
                float angle = baseAngle + (i % 5 - 2) * 0.4f;
                float distance = EnemyNear + (EnemyFar - EnemyNear) * i / (EnemyPointCount - 1);
                points.Add(room.transform.position + new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * distance);
            }
            return points;
        }
    }
}
