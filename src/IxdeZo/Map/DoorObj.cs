/*
 * Serializable room and door records, plus the door component they map to. A door saves its ID,
 * world position and local Euler angles and restores them from the same record. It posts a
 * DoorMessage when an object tagged Player enters its trigger.
 */
using System;
using UnityEngine;
using com.alriro.lib.core;

namespace IxdeZo.Map
{
    [System.Serializable]
    public class RoomData
    {
        public byte RoomID;
        public Vector3 Position;
        public DoorData[] DoorDatas;
        public byte[] NextRooms;
    }

    [System.Serializable]
    public class DoorData
    {
        public byte DoorID;
        public Vector3 Position;
        public Vector3 Rotation;
    }

    /// <summary>
    /// 门组件
    /// </summary>
    [Prefab("Door", "Levels")]
    public class DoorObj : MonoBehaviour
    {
        public byte ID;
        public RoomObj Room
        {
            get;
            private set;
        }

        void Awake()
        {
        }

        public void Initialize(RoomObj room)
        {
            // Room stays null until this is called.
            this.Room = room;
        }

        public void OnDrawGizmos()
        {
            // Draws an icon named after the ID two units above the door in the Scene view.
            Gizmos.DrawIcon(this.transform.position + new Vector3(0.0f, 2f, 0.0f), this.ID.ToString());
        }

        public void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                com.alriro.lib.core.Singleton<MessagingSystem>.Instance.QueueMessage(new DoorMessage(this));
            }
        }

        public DoorData Serialize()
        {
            Vector3 pos = this.transform.position;
            // Rotation is stored as local while position is stored as world, and UnSerialize
            // writes both back the same way.
            Vector3 angle = this.transform.localEulerAngles;
            DoorData data = new DoorData() { Position = pos, Rotation = angle, DoorID = ID };
            return data;
        }

        public void UnSerialize(DoorData data)
        {
            this.transform.position = data.Position;
            this.transform.localEulerAngles = data.Rotation;
            this.ID = data.DoorID;
        }
    }
}
