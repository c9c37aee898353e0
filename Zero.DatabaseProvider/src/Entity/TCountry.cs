namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TCountry (key FIDCountry, store-generated)
    /// </summary>
    public class TCountry
    {
        public long FIDCountry { get; set; }

        public string FCountry { get; set; }

        public string FName { get; set; }
    }
}
