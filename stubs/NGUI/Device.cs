// Stand-in for NGUI's touch and keyboard input on the text device: registers with the engine's Commands how a
// `click` becomes NGUI's OnPress/OnClick, how `type` fills a UIInput (or a slider) and submits, and what `screen`
// shows of each widget.
using System.Globalization;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class NGUIDevice
{
    // Runs when NGUI's assembly is first used; the host may also call Register itself before the first command.
    [ModuleInitializer]
    internal static void Init() { Register(); }

    public static void Register()
    {
        Commands.Click = Click;
        Commands.Type = Type;
        Commands.Describe = Describe;
    }

    // A tap as UICamera delivers it: pressed, released, clicked. Handled when a script on the object takes one of them.
    static bool Click(GameObject go)
    {
        if (!UICamera.HasReceiver(go, "OnClick") && !UICamera.HasReceiver(go, "OnPress")) return false;
        UICamera.Notify(go, "OnPress", true);
        UICamera.Notify(go, "OnPress", false);
        UICamera.Notify(go, "OnClick", null);
        return true;
    }

    // The text goes into the object's input, which then submits; on a slider or progress bar it is the new value.
    static bool Type(GameObject go, string text)
    {
        UIInput input = go.GetComponent<UIInput>();
        if (input != null)
        {
            input.value = text;
            input.Submit();
            return true;
        }
        UIProgressBar bar = go.GetComponent<UIProgressBar>();
        float v;
        if (bar != null && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
        {
            bar.value = v;
            return true;
        }
        return false;
    }

    static string Describe(Component c)
    {
        if (c is UILabel label) return "text=\"" + label.text.Replace("\n", "\\n") + "\"";
        if (c is UISprite sprite) return "sprite=" + sprite.spriteName + Fill(sprite);
        if (c is UITexture texture) return Fill(texture).TrimStart();
        if (c is UIInput input) return "input=\"" + input.value + "\"";
        if (c is UIProgressBar bar) return "value=" + bar.value.ToString("0.##", CultureInfo.InvariantCulture);
        return null;
    }

    static string Fill(UIBasicSprite s)
    {
        return s.fillAmount < 1f ? " fill=" + s.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "";
    }
}
