namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TColor (key FIDColor, store-generated)
    /// </summary>
    public class TColor
    {
        public long FIDColor { get; set; }

        public long FIDAB { get; set; }

        public string FNO { get; set; }

        public string FName { get; set; }
    }
}
