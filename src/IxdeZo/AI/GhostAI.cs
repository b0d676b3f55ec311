using IxdeZo.Map;
using IxdeZo.Role;
using IxdeZo.Stage;
using UnityEngine;

namespace IxdeZo.AI
{
    /// <summary>
    /// Walks a ghost hero (another player's hero that may invade) from room to room.
    /// </summary>
    public class GhostAI : MonoBehaviour
    {
        public RoomObj _currentRoom;
        private RoomObj targetRoom;

        private const float GhostSpeed = 2f;

        public void MoveTo(RoomObj room)
        {
            targetRoom = room;
        }

        public void Update()
        {
            if (targetRoom == null)
            {
                return;
            }
            Vector3 toRoom = targetRoom.transform.position - transform.position;
            toRoom.y = 0;
            float step = GhostSpeed * Time.deltaTime;
            if (toRoom.magnitude <= step)
            {
                transform.position = targetRoom.transform.position;
                RoomObj from = _currentRoom;
                _currentRoom = targetRoom;
                targetRoom = _currentRoom.GetNextRoom(from);
                return;
            }
            transform.LookAt(targetRoom.transform.position);
            transform.position += toRoom.normalized * step;
        }

        /// <summary>
        /// A click on the ghost offers the raid on its player (InvadeInfoPopup).
        /// </summary>
        public void OnClick()
        {
            IxdeZo.Utils.Singleton<StageShell>.Instance.OnGhostHeroClick();
        }

        public void Recycle()
        {
            targetRoom = null;
            GetComponent<RoleCpt>().Recycle();
        }
    }
}
