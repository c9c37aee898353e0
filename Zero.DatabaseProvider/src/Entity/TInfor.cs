namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TInfor (key FIDInfor, store-generated)
    /// </summary>
    public class TInfor
    {
        public long FIDInfor { get; set; }

        public string FKey { get; set; }

        public string FValue { get; set; }
    }
}
