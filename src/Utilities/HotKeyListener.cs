/*
 * Imports the user32 hotkey register and unregister calls and fixes one id, so unregistering names
 * the same hotkey.
 */
using System;
using System.Runtime.InteropServices;

namespace GW2Plotty.Utilities
{
    public class HotKeyListener
    {
        public const int HOTKEY_ID = 1;

        [DllImport("user32.dll")]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vlc);

        [DllImport("user32.dll")]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);
    }
}
