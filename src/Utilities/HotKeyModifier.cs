using System;

namespace GW2Plotty.Utilities
{
    /// <summary>
    /// Flag values match Win32 modifier bits, combined by OR: Control|Shift gives 6.
    /// </summary>
    [Flags]
    public enum HotKeyModifier
    {
        None = 0,
        Alt = 1,
        Control = 2,
        Shift = 4,
        WinKey = 8
    }
}
