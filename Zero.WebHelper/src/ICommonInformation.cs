/*
 * Declares the helper contract a web page uses for the current login: reading account-set numbers
 * and the user number, turning form strings into numbers and dates, and keeping bill and order
 * entry lists under a type key. It also covers totals, GST, default accounts and inventory, access
 * checks, the date range, language and registration details. Implementations are expected to
 * answer each call from the current login's data.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Zero.Core.Model;

namespace Zero.WebHelper
{
    public interface ICommonInformation
    {
        /// <summary>
        /// 获取不同账套编号，每次登陆时生成
        /// </summary>
        long GetSessionIDAB();

        /// <summary>
        /// 获取不同账套编号，每次登陆时生成
        /// </summary>
        long GetSessionIDABCPA();

        /// <summary>
        /// 获取不同账套编号，每次登陆时生成
        /// </summary>
        long GetSessionIDABReseller();

        /// <summary>
        /// Overload that takes the HttpContext as an argument, unlike the parameterless
        /// GetSessionIDAB above.
        /// </summary>
        long GetSessionIDAB(HttpContext context);

        string GetSessionUserNo();

        /// <summary>
        /// Returns two results through out parameters, the GST name and its rate, for the given
        /// IDAB.
        /// </summary>
        void GetGST(long IDAB, out string GSTName, out decimal GSTRate);

        /// <summary>
        /// 将从界面获取的string转成long类型
        /// </summary>
        long GetLongByString(string value);

        /// <summary>
        /// 将从界面获取的string转成decimal类型
        /// </summary>
        decimal GetDecimalByString(string value);

        /// <summary>
        /// 将从界面获取的string转成datetime类型
        /// </summary>
        DateTime GetDateByString(string value);

        /// <summary>
        /// 获取企业名称
        /// </summary>
        string GetCompanyName();

        /// <summary>
        /// 获取Session中的商品信息
        /// </summary>
        List<BillEntryInv> GetInventoryEntries(string type);
        /// <summary>
        /// Each getter has a setter with the same type key and element type, so a caller stores and
        /// reads a list under one matching key.
        /// </summary>
        List<BillEntryAccount> GetAccountEntries(string type);
        void SetAccountEntries(string type, List<BillEntryAccount> accountEntries);
        void SetInventoryEntries(string type, List<BillEntryInv> invEntries);

        /// <summary>
        /// 表体的数量，原单位表示成标准单位
        /// </summary>
        void SetReturnInventoryEntries(string type, List<BillEntryInv> invEntries);

        void SetReturnInventoryEntriesOld(string type, List<BillEntryInv> invEntries);


        /// <summary>
        /// Order counterparts of the bill entry methods, using the OrderEntry types under the same
        /// kind of type key.
        /// </summary>
        List<OrderEntryInv> GetOrderInventoryEntries(string type);
        List<OrderEntryAccount> GetOrderAccountEntries(string type);
        void SetOrderAccountEntries(string type, List<OrderEntryAccount> accountEntries);
        void SetOrderInventoryEntries(string type, List<OrderEntryInv> invEntries);

        /// <summary>
        /// The decimal and string overloads take the same inputs, so callers can pass Rate and GST
        /// either as numbers or as raw strings.
        /// </summary>
        BillJson GetBillTotal(string type, decimal Rate, decimal GST, long EntryID);
        BillJson GetBillTotal(string type, string Rate, string GST, long EntryID);
        BillJson GetOrderTotal(string type, decimal Rate, decimal GST, long EntryID);
        BillJson GetOrderTotal(string type, string Rate, string GST, long EntryID);

        bool IsWebSite();
        bool IsShowPurchaseSoft();
        int GetRemainDay();

        long GetDefaultAccountID(long IDAB, string nature);

        long GetDefaultInventoryID(long IDAB);

        string GetDefaultAccountName(long IDAB,string nature);

        string GetDefaultInventoryName(long IDAB);

        /// <summary>
        /// 是否有权限操作当前操作
        /// </summary>
        bool GetObjectAccess(long IDAB,string ObjectNO, string Operate);

        string GetGSTNameList(long IDAB,string type,string gstName);

        string GetGSTName(long IDAB, string type, string gstName);

        /// <summary>
        /// Both checks return void, so a denial cannot come back as a value, unlike the bool from
        /// GetObjectAccess.
        /// </summary>
        void CheckAccess(string ObjectNO, string Operate);

        void CheckAccessAjax(string ObjectNO, string Operate);

        void CheckAccessReport(string type);

        string GetIndexUrl();

        /// <summary>
        /// Paired with GetEndDate to give the start and end of a date range.
        /// </summary>
        DateTime GetStartDate();

        DateTime GetEndDate();

        string GetLanguage();

        string GetCountryName(string country);

        string GetRegistType();
    }
}
