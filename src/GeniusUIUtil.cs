/*
 * Builds sprite names: the icon is "tf_" plus the genius id (12 gives "tf_12"), and the frame is
 * "kuang_" plus the quality level.
 */
using IxdeZo.Data;

public class GeniusUIUtil
{
    public static string GetGeniusIconSprite(GeniusInfo genius)
    {
        return ("tf_" + genius.Id);
    }

    public static string GetGeniusIconSprite(int id)
    {
        return ("tf_" + id);
    }

    public static string GetGeniusFrameSprite(GeniusInfo genius)
    {
        return ("kuang_" + genius.QualityLevel);
    }

}
