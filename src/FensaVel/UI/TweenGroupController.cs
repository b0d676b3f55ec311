using System.Collections.Generic;
using UnityEngine;

namespace FensaVel.UI
{
    /// <summary>
    /// Plays a window's open tweens together; the group is finished when every tween has stopped.
    /// </summary>
    public class TweenGroupController : MonoBehaviour
    {
        public List<UITweener> TweenList = new List<UITweener>();

        /// <summary>
        /// A tween disables itself when it reaches its end.
        /// </summary>
        public bool isFinished
        {
            get
            {
                foreach (UITweener tween in TweenList)
                {
                    if (tween.enabled)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void PlayForward()
        {
            foreach (UITweener tween in TweenList)
            {
                tween.ResetToBeginning();
                tween.PlayForward();
            }
        }
    }
}
