using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TProject (key FIDProj, store-generated)
    /// </summary>
    public class TProject
    {
        public long FIDProj { get; set; }

        public long FIDAB { get; set; }

        public decimal FBudgetCost { get; set; }

        public decimal FBudgetRevenue { get; set; }

        public string FDesc { get; set; }

        public DateTime? FEndDate { get; set; }

        public string FNO { get; set; }

        public string FName { get; set; }

        public DateTime? FStartDate { get; set; }
    }
}
