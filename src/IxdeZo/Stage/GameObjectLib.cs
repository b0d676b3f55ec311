using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.Stage
{
    /// <summary>
    /// A library of objects loaded before the stage starts (effects, bullets, roles, HUD), one
    /// inactive original per name under the library's object, one a frame, reporting its progress
    /// until 1. There is no art in this build: the originals are empty objects.
    /// </summary>
    public class GameObjectLib<T> : MonoSingleton<T> where T : MonoBehaviour
    {
        protected Dictionary<string, GameObject> Lib = new Dictionary<string, GameObject>();

        protected virtual string[] ObjectNames
        {
            get { return new string[0]; }
        }

        public void Init(Action<float> onProgress)
        {
            StartCoroutine(Load(onProgress));
        }

        private IEnumerator Load(Action<float> onProgress)
        {
            string[] names = ObjectNames;
            for (int i = 0; i < names.Length; i++)
            {
                yield return null;
                GameObject go = new GameObject(names[i]);
                go.transform.parent = transform;
                go.SetActive(false);
                Lib[names[i]] = go;
                onProgress((i + 1f) / names.Length);
            }
        }
    }
}
