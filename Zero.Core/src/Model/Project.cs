using System;

namespace Zero.Core.Model
{
    public class Project
    {
        public long IDAB { get; set; }

        public long IDProj { get; set; }

        public string Name { get; set; }

        public string NO { get; set; }

        public decimal BudgetRevenue { get; set; }

        public decimal BudgetCost { get; set; }

        public DateTime? Start { get; set; }

        public DateTime? End { get; set; }

        public string Desc { get; set; }
    }
}
