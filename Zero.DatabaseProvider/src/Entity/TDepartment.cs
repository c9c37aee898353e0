namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TDepartment (key FIDDepartment, store-generated)
    /// </summary>
    public class TDepartment
    {
        public long FIDDepartment { get; set; }

        public long FIDAB { get; set; }

        public string FNO { get; set; }

        public string FName { get; set; }
    }
}
