/*
 * Reads rows of the TBusinessEntity table through an Entities data context and copies each one
 * into a BusinessEntity model object, to serve the IBusinessEntityRepository contract. Every query
 * filters on IDAB, then narrows by ID, type or name, or returns one page of the whole set. Single
 * lookups and the paged query run their filters in the database. The list-by-type method loads the
 * table first and filters in memory. Saving is not supported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;
using Zero.Core.Repositories;
using Zero.Core.Model;

namespace Zero.DatabaseProvider
{
    /// <summary>
    /// Holds no state of its own beyond one data context, so every method's results depend only on
    /// that context and its arguments.
    /// </summary>
    public class BusinessEntityRepository:IBusinessEntityRepository
    {
        /// <summary>
        /// Created with the repository and shared by all of its methods, so each query in one
        /// repository instance goes through the same context.
        /// </summary>
        private Entities entities = new Entities();

        /// <summary>
        /// 取单个业务实体信息
        /// </summary>
        /// <param name="IDAB">账簿ID</param>
        /// <param name="id">业务伙伴ID</param>
        public BusinessEntity GetBusinessEntity(long IDAB, long id)
        {

            // The filter and projection stay one query that runs in the database when
            // FirstOrDefault executes it, not when it is built here.
            var v = from be in entities.TBusinessEntity
                    where be.FIDAB == IDAB && be.FIDBE == id
                    select new BusinessEntity()
                    {
                        // Each column is copied to the property with the same name minus the F
                        // prefix. The other three queries repeat this mapping, so a new column
                        // must be added to all four.
                        IDAB = be.FIDAB,
                        IDBE = be.FIDBE,
                        NO = be.FNO,
                        Name = be.FName,
                        Type = be.FType,
                        Contact = be.FContact,
                        Tel = be.FTel,
                        Mobile = be.FMobile,
                        CorrAddress = be.FCorrAddress,
                        CorrAddress2 = be.FCorrAddress2,
                        CorrAddress3 = be.FCorrAddress3,
                        CorrAddress4 = be.FCorrAddress4,
                        DeliAddress = be.FDeliAddress,
                        DeliAddress2 = be.FDeliAddress2,
                        DeliAddress3 = be.FDeliAddress3,
                        DeliAddress4 = be.FDeliAddress4,
                        Fax = be.FFax,
                        Email = be.FEmail,
                        CreditLimit = be.FCreditLimit,
                        CreditTerm = be.FCreditTerm,
                        IDReturnAccount = be.FIDReturnAccount
                    };


            // Returns null when no row matches both IDs. If more than one row matched, the first
            // row the store returns would be used.
            return v.FirstOrDefault<BusinessEntity>();
        }

        /// <summary>
        /// 取业务实体列表
        /// </summary>
        /// <param name="IDAB">账簿ID</param>
        /// <param name="busynessType">业务伙伴类型</param>
        public IEnumerable<BusinessEntity> GetBusinessEntities(long IDAB, short busynessType)
        {
            // Every row of the table, for all IDAB values, is loaded into a list here, so the
            // filter below runs in memory over that list.
            var items = entities.TBusinessEntity.ToList<TBusinessEntity>();


            // IDAB is matched by comparing the string forms of the two values rather than the
            // values themselves. For example, 5 and 5 both give "5" and match.
            var v = from  be in items
                    where be.FType == busynessType && be.FIDAB.ToString() == IDAB.ToString()
                    select new BusinessEntity()
                    {
                        IDAB = be.FIDAB,
                        IDBE = be.FIDBE,
                        NO = be.FNO,
                        Name = be.FName,
                        Type = be.FType,
                        Contact = be.FContact,
                        Tel = be.FTel,
                        Mobile = be.FMobile,
                        CorrAddress = be.FCorrAddress,
                        CorrAddress2 = be.FCorrAddress2,
                        CorrAddress3 = be.FCorrAddress3,
                        CorrAddress4 = be.FCorrAddress4,
                        DeliAddress = be.FDeliAddress,
                        DeliAddress2 = be.FDeliAddress2,
                        DeliAddress3 = be.FDeliAddress3,
                        DeliAddress4 = be.FDeliAddress4,
                        Fax = be.FFax,
                        Email = be.FEmail,
                        CreditLimit = be.FCreditLimit,
                        CreditTerm = be.FCreditTerm,
                        IDReturnAccount = be.FIDReturnAccount
                    };


            // Evaluation is deferred. Each enumeration runs the filter and projection again over
            // the list loaded above, without a new database read.
            return v.AsEnumerable();
        }

        /// <summary>
        /// 保存业务实体信息
        /// </summary>
        /// <param name="businessEntity">业务实体</param>
        public void Save(BusinessEntity businessEntity)
        {
            // Always throws, so no BusinessEntity can be stored through this repository.
            throw new NotSupportedException();

        }

        /// <summary>
        /// 取业务实体列表
        /// </summary>
        /// <param name="queryKey">查询信息</param>
        public IQueryable<BusinessEntity> GetBusinessEntities(QueryKeyBusinessEntity queryKey, out QueryKeyBusinessEntity newQueryKey)
        {
            // The descending order on FNO gives the pages a stable order. Entity Framework also
            // needs the input sorted before it can apply Skip.
            var volist = from be in entities.TBusinessEntity
                         where be.FIDAB == queryKey.IDAB
                         orderby be.FNO descending
                         select new BusinessEntity()
                                    {
                                        IDAB = be.FIDAB,
                                        IDBE = be.FIDBE,
                                        NO = be.FNO,
                                        Name = be.FName,
                                        Type = be.FType,
                                        Contact = be.FContact,
                                        Tel = be.FTel,
                                        Mobile = be.FMobile,
                                        CorrAddress = be.FCorrAddress,
                                        CorrAddress2 = be.FCorrAddress2,
                                        CorrAddress3 = be.FCorrAddress3,
                                        CorrAddress4 = be.FCorrAddress4,
                                        DeliAddress = be.FDeliAddress,
                                        DeliAddress2 = be.FDeliAddress2,
                                        DeliAddress3 = be.FDeliAddress3,
                                        DeliAddress4 = be.FDeliAddress4,
                                        Fax = be.FFax,
                                        Email = be.FEmail,

                                        CreditLimit = be.FCreditLimit,
                                        CreditTerm = be.FCreditTerm,
                                        IDReturnAccount = be.FIDReturnAccount
                                    };

            // Count runs as a separate database query over all rows for this IDAB, before any
            // paging is applied.
            queryKey.RowTotal = volist.Count<BusinessEntity>();
           // For example, RowTotal 45 and RowNumber 20 give 2.25, which rounds up to 3 pages. A
           // RowTotal of 0 gives 0 pages. A RowNumber of 0 throws DivideByZeroException in the
           // decimal division.
           queryKey.PageCount = int.Parse(Math.Ceiling((decimal)queryKey.RowTotal / queryKey.RowNumber).ToString());
           // Passes back the key with RowTotal and PageCount filled in, so the caller can read the
           // totals next to the page.
           newQueryKey = queryKey;
            // PageIndex is 1-based: page 2 with RowNumber 20 skips 20 rows and takes the next 20.
            // The page is not read until the caller enumerates the result, which needs the shared
            // context.
            return volist.Skip((queryKey.PageIndex - 1) * queryKey.RowNumber).Take(queryKey.RowNumber);
        }

        /// <summary>
        /// 取业务实体信息
        /// </summary>
        /// <param name="IDAB">账簿</param>
        /// <param name="busynessType">业务伙伴类型</param>
        /// <param name="name">名称</param>
        public BusinessEntity GetBusinessEntity(long IDAB, short busynessType, string name)
        {
            // The name must match exactly. The query also requires both IDAB and type to match.
            var v = from be in entities.TBusinessEntity
                    where be.FIDAB == IDAB && be.FType == busynessType && be.FName == name
                    select new BusinessEntity()
                    {
                        IDAB = be.FIDAB,
                        IDBE = be.FIDBE,
                        NO = be.FNO,
                        Name = be.FName,
                        Type = be.FType,
                        Contact = be.FContact,
                        Tel = be.FTel,
                        Mobile = be.FMobile,
                        CorrAddress = be.FCorrAddress,
                        CorrAddress2 = be.FCorrAddress2,
                        CorrAddress3 = be.FCorrAddress3,
                        CorrAddress4 = be.FCorrAddress4,
                        DeliAddress = be.FDeliAddress,
                        DeliAddress2 = be.FDeliAddress2,
                        DeliAddress3 = be.FDeliAddress3,
                        DeliAddress4 = be.FDeliAddress4,
                        Fax = be.FFax,
                        Email = be.FEmail,
                        CreditLimit = be.FCreditLimit,
                        CreditTerm = be.FCreditTerm,
                        IDReturnAccount = be.FIDReturnAccount
                    };


            // Returns null when nothing matches. Names are not shown to be unique, and with no
            // ordering, any one of several same-name rows may be returned.
            return v.FirstOrDefault<BusinessEntity>();
        }
        
    }
}
