using UnityEngine;

namespace UHUD
{
    /// <summary>
    /// The life bars over the roles; IsDark dims them, and leaving the stage takes the dark away.
    /// </summary>
    public class UHUDLifeBar : MonoSingleton<UHUDLifeBar>
    {
        public bool IsDark;

        public void RemoveDark()
        {
            IsDark = false;
        }
    }
}
