namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TCategory (key FIDCategory, store-generated)
    /// </summary>
    public class TCategory
    {
        public long FIDCategory { get; set; }

        public long FIDAB { get; set; }

        public string FNO { get; set; }

        public string FName { get; set; }
    }
}
