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
        var shadowTextureLimit = new List<TextureResolution>();
        shadowTextureLimit.Add(new TextureResolution { IntValue = 0, StringValue = "Full Res" });
        shadowTextureLimit.Add(new TextureResolution { IntValue = 1, StringValue = "Half Res" });
        shadowTextureLimit.Add(new TextureResolution { IntValue = 2, StringValue = "Quarter Res" });
        shadowTextureLimit.Add(new TextureResolution { IntValue = 3, StringValue = "Eighth Res" });
        _textureResolutions = shadowTextureLimit;
    }

    public static string GetDisplayValue(int rawValue)
    {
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
        return _textureResolutions[index].IntValue;
    }
}
