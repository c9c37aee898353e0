namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TUserAccount (key FIDUserAccount, store-generated)
    /// </summary>
    public class TUserAccount
    {
        public long FIDUserAccount { get; set; }

        public long FIDAB { get; set; }

        public long FIDUser { get; set; }

        public int FIsAdmin { get; set; }
    }
}
