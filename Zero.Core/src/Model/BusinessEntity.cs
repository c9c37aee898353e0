namespace Zero.Core.Model
{
    public class BusinessEntity
    {
        public string Contact { get; set; }

        public string CorrAddress { get; set; }

        public string CorrAddress2 { get; set; }

        public string CorrAddress3 { get; set; }

        public string CorrAddress4 { get; set; }

        public int CreditLimit { get; set; }

        public int CreditTerm { get; set; }

        public string DeliAddress { get; set; }

        public string DeliAddress2 { get; set; }

        public string DeliAddress3 { get; set; }

        public string DeliAddress4 { get; set; }

        public string Email { get; set; }

        public string Fax { get; set; }

        public long IDAB { get; set; }

        public long IDBE { get; set; }

        public long IDReturnAccount { get; set; }

        public string Mobile { get; set; }

        public string Name { get; set; }

        public string NO { get; set; }

        public string Tel { get; set; }

        public short Type { get; set; }
    }
}
