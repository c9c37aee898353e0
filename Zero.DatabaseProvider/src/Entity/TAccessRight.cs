namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TAccessRight (key FIDAccessRight, store-generated)
    /// </summary>
    public class TAccessRight
    {
        public long FIDAccessRight { get; set; }

        public long FIDAB { get; set; }

        public long FIDUser { get; set; }

        public int FIsAccessRight { get; set; }

        public string FObjectNO { get; set; }

        public string FOperate { get; set; }
    }
}
