/*
 * Labels four integer texture resolution settings, 0 to 3, as full, half, quarter and eighth
 * resolution. Entries are stored in ascending order, so a list index equals the stored integer.
 * For example, index 2 and value 2 both give "Quarter Res".
 */
using System.Collections.Generic;
using System.Linq;

public static class TextureResolutionFormatter
{
    private static List<TextureResolution> _textureResolutions;

    private struct TextureResolution
    {
        public int IntValue;
        public string StringValue;
    }

    static TextureResolutionFormatter()
    {
        var textureResolutions = new List<TextureResolution>();
        textureResolutions.Add(new TextureResolution { IntValue = 0, StringValue = "Full Res" });
        textureResolutions.Add(new TextureResolution { IntValue = 1, StringValue = "Half Res" });
        textureResolutions.Add(new TextureResolution { IntValue = 2, StringValue = "Quarter Res" });
        textureResolutions.Add(new TextureResolution { IntValue = 3, StringValue = "Eighth Res" });
        _textureResolutions = textureResolutions;
    }

    public static string GetDisplayValue(int rawValue)
    {
        // An integer outside 0 to 3 matches nothing, and the default struct gives a null label.
        return _textureResolutions.FirstOrDefault(t => t.IntValue.Equals(rawValue)).StringValue;
    }

    public static List<string> GetAllDisplayValues()
    {
        List<string> values = new List<string>();
        foreach (var display in _textureResolutions)
        {
            values.Add(display.StringValue);
        }
        return values;
    }

    public static int GetValueFromIndex(int index)
    {
        // Any index outside 0 to 3 throws ArgumentOutOfRangeException.
        return _textureResolutions[index].IntValue;
    }
}
