using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TOperate (key FIDOperate, store-generated)
    /// </summary>
    public class TOperate
    {
        public long FIDOperate { get; set; }

        public long FIDAB { get; set; }

        public DateTime FDate { get; set; }

        public string FDesc { get; set; }

        public long FIDUser { get; set; }

        public string FType { get; set; }
    }
}
