/*
 * Converts between an integer vsync setting and a toggle state: 1 gives true, and 0 or any
 * unlisted integer gives false through the default struct. A toggle converts back to 1 or 0.
 */
using System.Collections.Generic;
using System.Linq;

public class VSyncFormatter
{
    private static List<VSyncDisplay> _vSyncDisplays;

    private struct VSyncDisplay
    {
        public int IntValue;
        public bool BoolValue;
    }

    static VSyncFormatter()
    {
        var values = new List<VSyncDisplay>();
        values.Add(new VSyncDisplay { IntValue = 0, BoolValue = false });
        values.Add(new VSyncDisplay { IntValue = 1, BoolValue = true });
        _vSyncDisplays = values;
    }

    public static bool GetDisplayValue(int rawValue)
    {
        return _vSyncDisplays.FirstOrDefault(a => a.IntValue.Equals(rawValue)).BoolValue;
    }

    public static int GetValueFromToggle(bool toggled)
    {
        return toggled ? 1 : 0;
    }
}
