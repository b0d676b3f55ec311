/*
 * Serializable row of window configuration. MMUIManager turns each row into an MMUIWindowInfo,
 * parsing UIModule and WindowType as enum names.
 */
using UnityEngine;

namespace FensaVel.UI
{
    [System.Serializable]
    public class UIWindowData
    {
        public string KeyName;
        public string ParKeyName;
        public string RootPath;
        public string AssetName;
        public string ObjName;
        public string UIModule;
        public string WindowType;
        public bool EnableSpaceClose;
        public bool IsAutoLoad;
    }
}
