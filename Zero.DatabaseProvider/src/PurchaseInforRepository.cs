/*
 * Stores and reads purchase records in the TPurchaseInfor set of an Entities context created with
 * each repository. Save copies every PurchaseInfor field onto the existing row with the same
 * customer id, or onto a new row, stamping the date itself, and then commits. The two Get
 * overloads look a row up by serial number or by customer id and copy its fields back. Neither
 * reader returns null: an empty model stands for no match.
 */
using System;
using System.Linq;
using Zero.Core.Model;
using Zero.Core.Repositories;
using Zero.Core.Infrastructure;

namespace Zero.DatabaseProvider
{
    public class PurchaseInforRepository : IPurchaseInforRepository
    {
        public long Save(PurchaseInfor purchaseInfor)
        {
            // Built before the lookup so it exists on both paths, but only the insert path fills
            // it and adds it.
            TPurchaseInfor tPurchaseInfor = new TPurchaseInfor();
            // The customer id decides between update and insert; an IDCustomer that matches no row
            // takes the insert path.
            TPurchaseInfor record = entities.TPurchaseInfor.FirstOrDefault(c => c.FIDCustomer == purchaseInfor.IDCustomer);
            if (record != null)
            {
                record.FMachineNO = purchaseInfor.MachineNO;
                record.FName = purchaseInfor.Name;
                record.FAddress = purchaseInfor.Address;
                record.FContactPerson = purchaseInfor.ContactPerson;
                record.FContactNO = purchaseInfor.ContactNO;
                record.FEmail = purchaseInfor.Email;
                record.FCountry = purchaseInfor.Country;
                record.FSerialNumber = purchaseInfor.SerialNumber;
                record.FUserCount = purchaseInfor.UserCount;
                // The stored date is today's local date with the time cut to midnight, not any
                // Date the caller passed.
                record.FDate = System.DateTime.Now.Date;
                record.FIsCPA = purchaseInfor.IsCPA;
                record.FCPANo = purchaseInfor.CPANo;
                record.FAmount = purchaseInfor.Amount;
                record.FOrderNo = purchaseInfor.OrderNo;
                record.FEdition = purchaseInfor.Edition;
                record.FCur = purchaseInfor.Cur;
            }
            else
            {
                tPurchaseInfor.FName = purchaseInfor.Name;
                tPurchaseInfor.FAddress = purchaseInfor.Address;
                tPurchaseInfor.FContactPerson = purchaseInfor.ContactPerson;
                tPurchaseInfor.FContactNO = purchaseInfor.ContactNO;
                tPurchaseInfor.FEmail = purchaseInfor.Email;
                tPurchaseInfor.FCountry = purchaseInfor.Country;
                tPurchaseInfor.FSerialNumber = purchaseInfor.SerialNumber;
                tPurchaseInfor.FMachineNO = purchaseInfor.MachineNO;
                tPurchaseInfor.FUserCount = purchaseInfor.UserCount;
                tPurchaseInfor.FDate = System.DateTime.Now.Date;
                tPurchaseInfor.FIsCPA = purchaseInfor.IsCPA;
                tPurchaseInfor.FCPANo = purchaseInfor.CPANo;
                tPurchaseInfor.FAmount = purchaseInfor.Amount;
                tPurchaseInfor.FOrderNo = purchaseInfor.OrderNo;
                tPurchaseInfor.FEdition = purchaseInfor.Edition;
                tPurchaseInfor.FCur = purchaseInfor.Cur;
                // Adding registers the row with the context; nothing reaches the database until
                // SaveChanges below.
                entities.AddToTPurchaseInfor(tPurchaseInfor);
            }
            // One commit covers both paths: on update it writes the tracked record's changed
            // fields, and on insert it writes the new row.
            entities.SaveChanges();
            // The id returned is read after the commit from the object built at the top, which is
            // the one added on the insert path.
            return tPurchaseInfor.FIDCustomer;
        }

        public PurchaseInfor Get(string serialNO)
        {
            // Created up front so a serial number with no row returns this blank model instead of
            // null; callers can check IDCustomer or SerialNumber to tell the two apart.
            PurchaseInfor purchaseInfor = new PurchaseInfor();
            // If several rows share a serial number, the first one the query yields is used, since
            // no order is given.
            TPurchaseInfor tPurchaseInfor = entities.TPurchaseInfor.FirstOrDefault(c => c.FSerialNumber == serialNO);
            if (tPurchaseInfor != null)
            {
                purchaseInfor.IDCustomer = tPurchaseInfor.FIDCustomer;
                purchaseInfor.Name = tPurchaseInfor.FName;
                purchaseInfor.Address = tPurchaseInfor.FAddress;
                purchaseInfor.ContactPerson = tPurchaseInfor.FContactPerson;
                purchaseInfor.ContactNO = tPurchaseInfor.FContactNO;
                purchaseInfor.Email = tPurchaseInfor.FEmail;
                purchaseInfor.Country = tPurchaseInfor.FCountry;
                purchaseInfor.SerialNumber = tPurchaseInfor.FSerialNumber;
                purchaseInfor.MachineNO = tPurchaseInfor.FMachineNO;
                purchaseInfor.UserCount = tPurchaseInfor.FUserCount;
                purchaseInfor.Date = tPurchaseInfor.FDate;
                purchaseInfor.IsCPA = tPurchaseInfor.FIsCPA;
                purchaseInfor.CPANo = tPurchaseInfor.FCPANo;
                purchaseInfor.Amount = tPurchaseInfor.FAmount;
                purchaseInfor.OrderNo = tPurchaseInfor.FOrderNo;
                purchaseInfor.Edition = tPurchaseInfor.FEdition;
                purchaseInfor.Cur = tPurchaseInfor.FCur;
            }
            return purchaseInfor;
        }

        public PurchaseInfor Get(long ID)
        {
            PurchaseInfor purchaseInfor = new PurchaseInfor();
            // Same mapping as the serial-number lookup, keyed on customer id; no match again gives
            // a blank model.
            TPurchaseInfor tPurchaseInfor = entities.TPurchaseInfor.FirstOrDefault(c => c.FIDCustomer == ID);
            if (tPurchaseInfor != null)
            {
                purchaseInfor.IDCustomer = tPurchaseInfor.FIDCustomer;
                purchaseInfor.Name = tPurchaseInfor.FName;
                purchaseInfor.Address = tPurchaseInfor.FAddress;
                purchaseInfor.ContactPerson = tPurchaseInfor.FContactPerson;
                purchaseInfor.ContactNO = tPurchaseInfor.FContactNO;
                purchaseInfor.Email = tPurchaseInfor.FEmail;
                purchaseInfor.Country = tPurchaseInfor.FCountry;
                purchaseInfor.SerialNumber = tPurchaseInfor.FSerialNumber;
                purchaseInfor.MachineNO = tPurchaseInfor.FMachineNO;
                purchaseInfor.UserCount = tPurchaseInfor.FUserCount;
                purchaseInfor.Date = tPurchaseInfor.FDate;
                purchaseInfor.IsCPA = tPurchaseInfor.FIsCPA;
                purchaseInfor.CPANo = tPurchaseInfor.FCPANo;
                purchaseInfor.Amount = tPurchaseInfor.FAmount;
                purchaseInfor.OrderNo = tPurchaseInfor.FOrderNo;
                purchaseInfor.Edition = tPurchaseInfor.FEdition;
                purchaseInfor.Cur = tPurchaseInfor.FCur;
            }
            return purchaseInfor;
        }

        /// <summary>
        /// Shared by all three methods, so Save's changes go through the same change tracker that
        /// holds the rows the readers load.
        /// </summary>
        private Entities entities = new Entities();
    }
}
