/*
 * Pairs Unity's four ShadowResolution values with display labels, Low through VeryHigh, in one
 * fixed order. GetAllDisplayValues and GetValueFromIndex both use that order, so a position in a
 * list built from the labels maps back to the same enum value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShadowResolutionFormatter
{
    private static List<ShadowResolutionDisplay> _shadowResolutionDisplays;

    private struct ShadowResolutionDisplay
    {
        public ShadowResolution EnumValue;
        public string StringValue;
    }

    static ShadowResolutionFormatter()
    {
        var shadowResolutionDisplay = new List<ShadowResolutionDisplay>();
        shadowResolutionDisplay.Add(new ShadowResolutionDisplay { EnumValue = ShadowResolution.Low, StringValue = "Low" });
        shadowResolutionDisplay.Add(new ShadowResolutionDisplay { EnumValue = ShadowResolution.Medium, StringValue = "Medium" });
        shadowResolutionDisplay.Add(new ShadowResolutionDisplay { EnumValue = ShadowResolution.High, StringValue = "High" });
        shadowResolutionDisplay.Add(new ShadowResolutionDisplay { EnumValue = ShadowResolution.VeryHigh, StringValue = "VeryHigh" });
        _shadowResolutionDisplays = shadowResolutionDisplay;
    }

    public static string GetDisplayValue(int rawValue)
    {
        // The int is cast to ShadowResolution before comparing, so it must be the enum's
        // underlying number. A number with no entry gives a default struct and a null label.
        return _shadowResolutionDisplays.FirstOrDefault(a => a.EnumValue.Equals((ShadowResolution)rawValue)).StringValue;
    }


    public static List<string> GetAllDisplayValues()
    {
        List<string> values = new List<string>();
        foreach (var display in _shadowResolutionDisplays)
        {
            values.Add(display.StringValue);
        }
        return values;
    }

    public static ShadowResolution GetValueFromIndex(int index)
    {
        // Only indexes 0 to 3 are valid; any other index throws ArgumentOutOfRangeException.
        return _shadowResolutionDisplays[index].EnumValue;
    }
}
