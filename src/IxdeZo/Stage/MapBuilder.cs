/*
 * Builds eight rooms on a circle under a new "Map" object and hands them to MoveAPI. Links to each
 * room's two neighbours are then added one room per frame, and onProgress reaches 1 once all eight
 * rooms are linked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Map;
using UnityEngine;

namespace IxdeZo.Stage
{
    /// <summary>
    /// Builds the map the stage is fought on: a ring of rooms, each joined to the rooms beside it,
    /// one room a frame, reporting its progress until 1.
    /// </summary>
    public class MapBuilder : MonoSingleton<MapBuilder>
    {
        private const int RoomCount = 8;
        private const float RoomDistance = 15f;

        public void InitializeMap(Action<float> onProgress)
        {
            StartCoroutine(BuildMap(onProgress));
        }

        private IEnumerator BuildMap(Action<float> onProgress)
        {
            GameObject mapRoot = new GameObject("Map");
            List<RoomObj> rooms = new List<RoomObj>();
            // The radius keeps neighbours RoomDistance apart. The chord between adjacent rooms is
            // 2r·sin(π/8), so r = 15 / (2·0.383) ≈ 19.6.
            float radius = RoomDistance / (2 * Mathf.Sin((float)System.Math.PI / RoomCount));
            for (int i = 0; i < RoomCount; i++)
            {
                RoomData data = new RoomData();
                data.RoomID = (byte)i;
                float angle = i * 2 * (float)System.Math.PI / RoomCount;
                data.Position = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;
                // Adding RoomCount keeps the modulo non-negative, so room 0 links to rooms 7 and
                // 1, and room 7 links to rooms 6 and 0.
                data.NextRooms = new byte[] { (byte)((i + RoomCount - 1) % RoomCount), (byte)((i + 1) % RoomCount) };
                data.DoorDatas = new DoorData[0];
                GameObject go = new GameObject("Room_" + i);
                go.transform.parent = mapRoot.transform;
                RoomObj room = go.AddComponent<RoomObj>();
                room.Initialize(data);
                rooms.Add(room);
            }
            // Set before any links exist, so a MoveAPI call made during loading sees rooms with
            // empty or partial NextRooms.
            MoveAPI.Rooms = rooms;
            for (int i = 0; i < RoomCount; i++)
            {
                yield return null;
                foreach (byte next in rooms[i].Data.NextRooms)
                {
                    rooms[i].NextRooms.Add(rooms[next]);
                }
                onProgress((i + 1f) / RoomCount);
            }
        }
    }
}
