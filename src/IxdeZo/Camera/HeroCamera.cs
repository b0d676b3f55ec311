using IxdeZo.Role;
using UnityEngine;

namespace IxdeZo.Camera
{
    /// <summary>
    /// Follows the hero that leads, from behind and above. With snap set it jumps to its place
    /// once instead of gliding there; while the chat room is open it keeps the hero in the part
    /// of the screen the chat room leaves free.
    /// </summary>
    public class HeroCamera : MonoSingleton<HeroCamera>
    {
        public bool snap;
        public bool TheaterMode;
        public bool ChatRoomShown;

        private Hero hero;

        private static readonly Vector3 Offset = new Vector3(0, 10f, -8f);
        private static readonly Vector3 ChatRoomOffset = new Vector3(-4f, 0, 0);
        private const float Follow = 5f;

        public void ResetHero()
        {
            hero = RoleManager.Instance.MainHero();
            snap = true;
        }

        public void TheaterModeOff()
        {
            TheaterMode = false;
        }

        public void OnChatRoomShow()
        {
            ChatRoomShown = true;
        }

        public void OnChatRoomClose()
        {
            ChatRoomShown = false;
        }

        public void LateUpdate()
        {
            if (hero == null || !RoleManager.Instance.Roles().Contains(hero))
            {
                hero = RoleManager.Instance.MainHero();
                if (hero == null)
                {
                    return;
                }
            }
            Vector3 place = hero.transform.position + Offset + (ChatRoomShown ? ChatRoomOffset : Vector3.zero);
            if (snap)
            {
                transform.position = place;
                snap = false;
            }
            else
            {
                transform.position += (place - transform.position) * System.Math.Min(1f, Follow * Time.deltaTime);
            }
        }
    }
}
