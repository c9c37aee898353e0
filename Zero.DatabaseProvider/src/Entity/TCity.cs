namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TCity (key FIDCity, store-generated)
    /// </summary>
    public class TCity
    {
        public long FIDCity { get; set; }

        public string FCity { get; set; }

        public string FCountry { get; set; }

        public decimal FTax { get; set; }
    }
}
