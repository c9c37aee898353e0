using System;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// EF entity of table dbo.TPurchaseInfor (key FIDCustomer, store-generated)
    /// </summary>
    public class TPurchaseInfor
    {
        public long FIDCustomer { get; set; }

        public string FAddress { get; set; }

        public decimal FAmount { get; set; }

        public string FCPANo { get; set; }

        public string FContactNO { get; set; }

        public string FContactPerson { get; set; }

        public string FCountry { get; set; }

        public string FCur { get; set; }

        public DateTime FDate { get; set; }

        public string FEdition { get; set; }

        public string FEmail { get; set; }

        public short FIsCPA { get; set; }

        public string FMachineNO { get; set; }

        public string FName { get; set; }

        public string FOrderNo { get; set; }

        public string FSerialNumber { get; set; }

        public int FUserCount { get; set; }
    }
}
