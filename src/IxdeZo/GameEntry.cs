/*
 * A scene entry component. On Start it initializes GameManager and loads the DefaultText resource
 * into DefaultFont's texture, and each frame it calls the stage shell's Update.
 */
using IxdeZo;
using UnityEngine;

namespace IxdeZo
{
    public class GameEntry : MonoBehaviour
    {
        public Font DefaultFont;

        public string VersionName;

        private string generalCharacter;
        void Start()
        {
            MonoSingleton<GameManager>.Instance.Init();
            PreLoadGeneralText();
        }

        void Update()
        {
            Stage.StageShell.Instance.Update();
        }

        void PreLoadGeneralText()
        {
            // The text is loaded once and cached. Later calls reuse it and only request the
            // characters again.
            if (generalCharacter == null)
            {
                var asset = Resources.Load("NewResource/Font/DefaultText") as TextAsset;
                generalCharacter = asset.text;
            }
            DefaultFont.RequestCharactersInTexture(generalCharacter);
        }
    }
}
