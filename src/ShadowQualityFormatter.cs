/*
 * Pairs Unity's three ShadowQuality values with display labels in one fixed order. That order is
 * shared by the label list and the index lookup, so the position chosen from GetAllDisplayValues
 * maps back to the matching enum value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShadowQualityFormatter
{
    private static List<ShadowDisplay> _shadowDisplays;

    private struct ShadowDisplay
    {
        public ShadowQuality EnumValue;
        public string StringValue;
    }

    static ShadowQualityFormatter()
    {
        var shadowDisplay = new List<ShadowDisplay>();
        shadowDisplay.Add(new ShadowDisplay { EnumValue = ShadowQuality.Disable, StringValue = "Disable" });
        shadowDisplay.Add(new ShadowDisplay { EnumValue = ShadowQuality.HardOnly, StringValue = "Hard Only" });
        shadowDisplay.Add(new ShadowDisplay { EnumValue = ShadowQuality.All, StringValue = "All" });
        _shadowDisplays = shadowDisplay;
    }

    public static string GetDisplayValue(ShadowQuality rawValue)
    {
        // For a value with no entry, FirstOrDefault returns a default struct, so the label is
        // null.
        return _shadowDisplays.FirstOrDefault(a => a.EnumValue.Equals(rawValue)).StringValue;
    }
    

    public static List<string> GetAllDisplayValues()
    {
        List<string> values = new List<string>();
        foreach (var display in _shadowDisplays)
        {
            values.Add(display.StringValue);
        }
        return values;
    }

    public static ShadowQuality GetValueFromIndex(int index)
    {
        // Only indexes 0 to 2 are valid; any other index throws ArgumentOutOfRangeException.
        return _shadowDisplays[index].EnumValue;
    }
}
