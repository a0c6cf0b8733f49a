namespace GW2Plotty.Database.ORM
{
    /// <summary>
    /// One row of the options table: a setting's name and its value as text.
    /// </summary>
    public class Options
    {
        public string field { get; set; }
        public string data { get; set; }
    }
}
