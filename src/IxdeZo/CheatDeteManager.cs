/*
 * Quits the application outright when either obscured-value or speed cheating is reported to its
 * handlers.
 */
using UnityEngine;

namespace IxdeZo
{
    /// <summary>
    /// 作弊检测，挂在GameManager上
    /// </summary>
    public class CheatDeteManager:MonoBehaviour
    {
        public void HandleObscuredCheating()
        {
            //直接退出
            Application.Quit();
        }

        public void HandleSpeedCheating()
        {
            Application.Quit();
        }

    }
}
