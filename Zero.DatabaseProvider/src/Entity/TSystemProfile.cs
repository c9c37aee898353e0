namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TSystemProfile (key FIDSystemProfile, store-generated)
    /// </summary>
    public class TSystemProfile
    {
        public long FIDSystemProfile { get; set; }

        public long FIDAB { get; set; }

        public string FKey { get; set; }

        public string FSystemType { get; set; }

        public string FValue { get; set; }
    }
}
