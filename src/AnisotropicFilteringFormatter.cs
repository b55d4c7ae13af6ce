/*
 * Maps Unity's AnisotropicFiltering values to menu labels and back. One ordered list is built in
 * the static constructor, and the label list and the index lookup both use that same order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AnisotropicFilteringFormatter {
    private struct AnisotropicDisplay
    {
        public AnisotropicFiltering EnumValue;
        public string StringValue;
    }

    private static List<AnisotropicDisplay> _anisoDisplays;

    public static string GetDisplayValue(AnisotropicFiltering rawValue)
    {
        // If the enum value is not in the list, FirstOrDefault returns a default struct, so the
        // result is null rather than an exception.
        var display = _anisoDisplays.FirstOrDefault(a => a.EnumValue.Equals(rawValue));
        return display.StringValue;
    }

    public static List<string> GetAllDisplayValues()
    {
        var list = new List<string>();
        foreach(var display in _anisoDisplays)
            list.Add(display.StringValue);
        return list;
    }

    public static AnisotropicFiltering GetValueFromIndex(int index)
    {
        // The index is a position in GetAllDisplayValues' order, so 2 gives ForceEnable. Indices
        // outside 0 to 2 throw.
        return _anisoDisplays[index].EnumValue;
    }


    static AnisotropicFilteringFormatter()
    {
        var list = new List<AnisotropicDisplay>();

        list.Add(new AnisotropicDisplay{ EnumValue = AnisotropicFiltering.Disable, StringValue = "Disable" });
        list.Add(new AnisotropicDisplay{ EnumValue = AnisotropicFiltering.Enable, StringValue = "Enable" });
        list.Add(new AnisotropicDisplay{ EnumValue = AnisotropicFiltering.ForceEnable, StringValue = "Force Enable" });

        _anisoDisplays = list;
    }
}
