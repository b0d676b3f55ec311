namespace IxdeZo.Data
{
    /// <summary>
    /// Display names of the attributes, looked up in the localization table by the enum name.
    /// </summary>
    public class AttributeUIUtil
    {
        public static string GetSLAttriString(SLAttri attri)
        {
            return Localization.Get(attri.ToString());
        }

        public static string GetFLAttriString(FLAttri attri)
        {
            return Localization.Get(attri.ToString());
        }
    }
}
