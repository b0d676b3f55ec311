using UnityEngine;

namespace IxdeZo.Visual
{
    /// <summary>
    /// The look of the stage (ground, sky, light): one of several scenes, changed at random when
    /// a stage is cleared or the hero falls. There is no art in this build: each scene is an empty
    /// object and only the chosen one is active.
    /// </summary>
    public class VisualSceneMgr : Singleton<VisualSceneMgr>
    {
        private const int SceneCount = 4;

        private GameObject[] scenes;
        public int CurrentScene = -1;

        public void Init()
        {
            if (scenes != null)
            {
                return;
            }
            GameObject root = new GameObject("VisualScene");
            scenes = new GameObject[SceneCount];
            for (int i = 0; i < SceneCount; i++)
            {
                scenes[i] = new GameObject("VisualScene_" + i);
                scenes[i].transform.parent = root.transform;
                scenes[i].SetActive(false);
            }
        }

        /// <summary>
        /// Shows a scene other than the current one.
        /// </summary>
        public void RandomVisualScene()
        {
            int next = Random.Range(0, SceneCount - 1);
            if (next >= CurrentScene && CurrentScene >= 0)
            {
                next++;
            }
            if (CurrentScene >= 0)
            {
                scenes[CurrentScene].SetActive(false);
            }
            CurrentScene = next;
            scenes[CurrentScene].SetActive(true);
        }
    }
}
