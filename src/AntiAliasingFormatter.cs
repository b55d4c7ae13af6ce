/*
 * Maps anti-aliasing sample counts to menu labels and back: 4 maps to "4x", and a menu index maps
 * back to its count. Both lookups use the order built in the static constructor.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AntiAliasingFormatter
{
    private struct AntiAliasingDisplay
    {
        public int IntValue;
        public string StringValue;
    }

    private static List<AntiAliasingDisplay> _antiAliasingDisplays;

    public static string GetDisplayValue(int rawValue)
    {
        // Only 0, 2, 4 and 8 are listed. Any other count, such as 1, finds no entry and yields a
        // null label.
        var display = _antiAliasingDisplays.FirstOrDefault(a => a.IntValue.Equals(rawValue));
        return display.StringValue;
    }

    public static List<string> GetAllDisplayValues()
    {
        var list = new List<string>();
        foreach(var display in _antiAliasingDisplays)
            list.Add(display.StringValue);
        return list;
    }

    public static int GetValueFromIndex(int index)
    {
        return _antiAliasingDisplays[index].IntValue;
    }


    static AntiAliasingFormatter()
    {
        var list = new List<AntiAliasingDisplay>();

        // A count of 0 is shown as "Disable", so menu index 0 gives no multisampling.
        list.Add(new AntiAliasingDisplay{ IntValue = 0, StringValue = "Disable" });
        list.Add(new AntiAliasingDisplay{ IntValue = 2, StringValue = "2x" });
        list.Add(new AntiAliasingDisplay{ IntValue = 4, StringValue = "4x" });
        list.Add(new AntiAliasingDisplay{ IntValue = 8, StringValue = "8x" });

        _antiAliasingDisplays = list;
    }
}
