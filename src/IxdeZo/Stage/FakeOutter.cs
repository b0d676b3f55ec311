using System;
using System.Collections;
using UnityEngine;

namespace IxdeZo.Stage
{
    /// <summary>
    /// When the stage is entered again everything is loaded already; the loading bar still runs
    /// from 0 to 1, one step a frame.
    /// </summary>
    public class FakeOutter : MonoSingleton<FakeOutter>
    {
        private const int Steps = 5;

        public void FakeInitilize(Action<float> onProgress)
        {
            StartCoroutine(FakeProgress(onProgress));
        }

        private IEnumerator FakeProgress(Action<float> onProgress)
        {
            for (int i = 1; i <= Steps; i++)
            {
                yield return null;
                onProgress((float)i / Steps);
            }
        }
    }
}
