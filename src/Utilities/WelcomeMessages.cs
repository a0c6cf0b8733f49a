namespace GW2Plotty.Utilities
{
    /// <summary>
    /// Short messages for the start-up balloon; HideSplash picks one at random.
    /// </summary>
    public static class WelcomeMessages
    {
        public static string[] MessageList()
        {
            return new[]
            {
                "Plotty is ready. Use 'Monitor Position' to start recording your travels.",
                "Welcome back! Your history is waiting in the tray menu.",
                "Plotty is watching the map. Safe travels, adventurer.",
                "Every step counts. Open 'History' to see where you have been.",
                "Plotty is in the tray. Right where you left it."
            };
        }
    }
}
