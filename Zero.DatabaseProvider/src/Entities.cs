/*
 * Exposes the tables of an Entity Framework model as lazily built Entity SQL queries, and lets
 * callers queue new rows for insertion, all through one ObjectContext that tracks what it loads or
 * adds. Each query property builds its ObjectQuery on first read, keeps it in a private field and
 * returns that same instance afterwards. No database work happens until a caller enumerates one of
 * these queries. Each AddTo method passes its entity to AddObject under a fixed entity set name,
 * which marks it Added in the context's state manager; the row is written only when SaveChanges is
 * later called on the same instance. Reads, adds and the save should therefore share one Entities
 * object. The three constructors differ only in how the connection is supplied, and all fix the
 * default container name that the unqualified set names rely on.
 */
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.EntityClient;
namespace Zero.DatabaseProvider
{
    /// <summary>
    /// Unit of work whose cached queries and tracked entities live exactly as long as one instance.
    /// A fresh Entities starts with every query field null and nothing tracked. It inherits
    /// IDisposable from ObjectContext, so callers dispose it when their work ends.
    /// </summary>
    public class Entities : ObjectContext
    {
        /// <summary>
        /// The name= prefix makes the base constructor look up a connection string called Entities
        /// in the application configuration instead of parsing the text itself, so that entry must
        /// exist for this constructor to work.
        /// </summary>
        public Entities()
            : base("name=Entities", "Entities")
        {
        }

        /// <summary>
        /// Accepts either a full entity connection string, carrying model metadata, provider and
        /// store connection, or a name= reference to a configured one. This lets the same model
        /// point at another database without changing the configuration entry used by the
        /// parameterless constructor.
        /// </summary>
        public Entities(string connectionString)
            : base(connectionString, "Entities")
        {
        }

        /// <summary>
        /// Uses an EntityConnection the caller has already built. The default container name is
        /// still fixed to Entities here, so the bracketed set names below resolve the same way as
        /// with the other constructors.
        /// </summary>
        public Entities(EntityConnection connection)
            : base(connection, "Entities")
        {
        }

        /// <summary>
        /// Cache for the TAccount query. It is null until the property is first read and is never
        /// reset afterwards, so one query object serves this context for its whole life.
        /// </summary>
        private ObjectQuery<Zero.DatabaseProvider.TAccount> _TAccount;
        /// <summary>
        /// Returns a query over every row of the TAccount set. Callers narrow it with LINQ or query
        /// builder methods, which produce new query objects and leave this cached one unchanged for
        /// the next reader.
        /// </summary>
        public ObjectQuery<Zero.DatabaseProvider.TAccount> TAccount
        {
            get
            {
                // Only the first read builds the query. For example, the first call finds
                // _TAccount null, creates and stores the query; a second call skips this block and
                // returns the identical object, so reference equality holds across reads.
                if ((_TAccount == null))
                {
                    // The Entity SQL text [TAccount] names an entity set without a container
                    // prefix. It resolves only because the constructors pass Entities as the
                    // default container name, and the bracketed name must match the set name in
                    // the model exactly or the query fails.
                    _TAccount = base.CreateQuery<Zero.DatabaseProvider.TAccount>("[TAccount]");
                }
                // Because the instance is shared, settings changed on it, such as MergeOption,
                // stay in effect for every later use of TAccount through this context.
                return _TAccount;
            }
        }
        /// <summary>
        /// Uses the same lazy caching as _TAccount. Each entity set has its own field, so building
        /// one query never builds or touches another.
        /// </summary>
        private ObjectQuery<Zero.DatabaseProvider.TAccountBook> _TAccountBook;
        public ObjectQuery<Zero.DatabaseProvider.TAccountBook> TAccountBook
        {
            get
            {
                if ((_TAccountBook == null))
                {
                    // Creating the query does not open the connection. SQL for TAccountBook is
                    // generated and sent only when the result is enumerated, for example by ToList
                    // or a foreach loop.
                    _TAccountBook = base.CreateQuery<Zero.DatabaseProvider.TAccountBook>("[TAccountBook]");
                }
                return _TAccountBook;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TAcctNature> _TAcctNature;
        /// <summary>
        /// Entities returned by this query are tracked by the context under the default merge
        /// option, so later changes to them are written by SaveChanges on this same instance.
        /// </summary>
        public ObjectQuery<Zero.DatabaseProvider.TAcctNature> TAcctNature
        {
            get
            {
                if ((_TAcctNature == null))
                {
                    // Each enumeration runs the query again, so two foreach loops mean two
                    // database round trips. Under the default merge option, rows already tracked
                    // keep their in-memory values instead of being overwritten by the fresh
                    // results.
                    _TAcctNature = base.CreateQuery<Zero.DatabaseProvider.TAcctNature>("[TAcctNature]");
                }
                return _TAcctNature;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBusinessEntity> _TBusinessEntity;
        /// <summary>
        /// The query has no filter, so enumerating it as it stands loads the whole TBusinessEntity
        /// table into the context.
        /// </summary>
        public ObjectQuery<Zero.DatabaseProvider.TBusinessEntity> TBusinessEntity
        {
            get
            {
                if ((_TBusinessEntity == null))
                {
                    _TBusinessEntity = base.CreateQuery<Zero.DatabaseProvider.TBusinessEntity>("[TBusinessEntity]");
                }
                return _TBusinessEntity;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TCategory> _TCategory;
        public ObjectQuery<Zero.DatabaseProvider.TCategory> TCategory
        {
            get
            {
                if ((_TCategory == null))
                {
                    // The string passed to CreateQuery here and the one passed to AddObject in
                    // AddToTCategory must name the same entity set. Renaming the set in the model
                    // means changing both strings.
                    _TCategory = base.CreateQuery<Zero.DatabaseProvider.TCategory>("[TCategory]");
                }
                return _TCategory;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TCurrency> _TCurrency;
        /// <summary>
        /// LINQ filters written against this property are translated to store SQL, so only members
        /// mapped in the model can appear in them.
        /// </summary>
        public ObjectQuery<Zero.DatabaseProvider.TCurrency> TCurrency
        {
            get
            {
                if ((_TCurrency == null))
                {
                    _TCurrency = base.CreateQuery<Zero.DatabaseProvider.TCurrency>("[TCurrency]");
                }
                return _TCurrency;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TDepartment> _TDepartment;
        public ObjectQuery<Zero.DatabaseProvider.TDepartment> TDepartment
        {
            get
            {
                if ((_TDepartment == null))
                {
                    // Each property queries one set in isolation. Combining departments with
                    // another set, such as TEmployee, is done in the caller's query, for example
                    // with a join.
                    _TDepartment = base.CreateQuery<Zero.DatabaseProvider.TDepartment>("[TDepartment]");
                }
                return _TDepartment;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TEmployee> _TEmployee;
        public ObjectQuery<Zero.DatabaseProvider.TEmployee> TEmployee
        {
            get
            {
                if ((_TEmployee == null))
                {
                    // Every property in this class follows the same three steps: check the field,
                    // create the query on null, then return it. Adding a new set means repeating
                    // the pattern with its own field and its own set name.
                    _TEmployee = base.CreateQuery<Zero.DatabaseProvider.TEmployee>("[TEmployee]");
                }
                return _TEmployee;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TInventory> _TInventory;
        public ObjectQuery<Zero.DatabaseProvider.TInventory> TInventory
        {
            get
            {
                if ((_TInventory == null))
                {
                    // Because the query is deferred, an error from a bad connection or mapping
                    // surfaces in the caller at enumeration, not inside this getter.
                    _TInventory = base.CreateQuery<Zero.DatabaseProvider.TInventory>("[TInventory]");
                }
                return _TInventory;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TLocation> _TLocation;
        public ObjectQuery<Zero.DatabaseProvider.TLocation> TLocation
        {
            get
            {
                if ((_TLocation == null))
                {
                    // This query reads rows already saved in the database. Rows queued through
                    // AddToTLocation and not yet saved are not returned by it.
                    _TLocation = base.CreateQuery<Zero.DatabaseProvider.TLocation>("[TLocation]");
                }
                return _TLocation;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TProject> _TProject;
        public ObjectQuery<Zero.DatabaseProvider.TProject> TProject
        {
            get
            {
                if ((_TProject == null))
                {
                    _TProject = base.CreateQuery<Zero.DatabaseProvider.TProject>("[TProject]");
                }
                return _TProject;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TUser> _TUser;
        public ObjectQuery<Zero.DatabaseProvider.TUser> TUser
        {
            get
            {
                if ((_TUser == null))
                {
                    // No projection is applied here, so results carry every column the TUser
                    // entity maps. Narrowing the columns is left to the caller's Select.
                    _TUser = base.CreateQuery<Zero.DatabaseProvider.TUser>("[TUser]");
                }
                return _TUser;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TUserAccount> _TUserAccount;
        public ObjectQuery<Zero.DatabaseProvider.TUserAccount> TUserAccount
        {
            get
            {
                if ((_TUserAccount == null))
                {
                    _TUserAccount = base.CreateQuery<Zero.DatabaseProvider.TUserAccount>("[TUserAccount]");
                }
                return _TUserAccount;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBill> _TBill;
        /// <summary>
        /// TBill, TBillEntryAccount and TBillEntryInv are separate sets, each with its own cached
        /// query and AddTo method. To save a bill and its entries together, each object must be
        /// tracked by this same context before a single SaveChanges call.
        /// </summary>
        public ObjectQuery<Zero.DatabaseProvider.TBill> TBill
        {
            get
            {
                if ((_TBill == null))
                {
                    _TBill = base.CreateQuery<Zero.DatabaseProvider.TBill>("[TBill]");
                }
                return _TBill;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBillEntryAccount> _TBillEntryAccount;
        public ObjectQuery<Zero.DatabaseProvider.TBillEntryAccount> TBillEntryAccount
        {
            get
            {
                if ((_TBillEntryAccount == null))
                {
                    _TBillEntryAccount = base.CreateQuery<Zero.DatabaseProvider.TBillEntryAccount>("[TBillEntryAccount]");
                }
                return _TBillEntryAccount;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBillEntryInv> _TBillEntryInv;
        public ObjectQuery<Zero.DatabaseProvider.TBillEntryInv> TBillEntryInv
        {
            get
            {
                if ((_TBillEntryInv == null))
                {
                    _TBillEntryInv = base.CreateQuery<Zero.DatabaseProvider.TBillEntryInv>("[TBillEntryInv]");
                }
                return _TBillEntryInv;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TSystemProfile> _TSystemProfile;
        public ObjectQuery<Zero.DatabaseProvider.TSystemProfile> TSystemProfile
        {
            get
            {
                if ((_TSystemProfile == null))
                {
                    _TSystemProfile = base.CreateQuery<Zero.DatabaseProvider.TSystemProfile>("[TSystemProfile]");
                }
                return _TSystemProfile;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TOrder> _TOrder;
        /// <summary>
        /// Orders follow the same layout as bills: a header set here, with TOrderEntryAccount,
        /// TOrderEntryInv and TOrderLineA as separate sets read through their own properties.
        /// </summary>
        public ObjectQuery<Zero.DatabaseProvider.TOrder> TOrder
        {
            get
            {
                if ((_TOrder == null))
                {
                    _TOrder = base.CreateQuery<Zero.DatabaseProvider.TOrder>("[TOrder]");
                }
                return _TOrder;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TOrderEntryAccount> _TOrderEntryAccount;
        public ObjectQuery<Zero.DatabaseProvider.TOrderEntryAccount> TOrderEntryAccount
        {
            get
            {
                if ((_TOrderEntryAccount == null))
                {
                    _TOrderEntryAccount = base.CreateQuery<Zero.DatabaseProvider.TOrderEntryAccount>("[TOrderEntryAccount]");
                }
                return _TOrderEntryAccount;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TOrderEntryInv> _TOrderEntryInv;
        public ObjectQuery<Zero.DatabaseProvider.TOrderEntryInv> TOrderEntryInv
        {
            get
            {
                if ((_TOrderEntryInv == null))
                {
                    _TOrderEntryInv = base.CreateQuery<Zero.DatabaseProvider.TOrderEntryInv>("[TOrderEntryInv]");
                }
                return _TOrderEntryInv;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TOrderLineA> _TOrderLineA;
        /// <summary>
        /// TOrderLineA has a query here but no AddTo method of its own in this class. New rows for
        /// it go through the inherited AddObject with the set name TOrderLineA.
        /// </summary>
        public ObjectQuery<Zero.DatabaseProvider.TOrderLineA> TOrderLineA
        {
            get
            {
                if ((_TOrderLineA == null))
                {
                    _TOrderLineA = base.CreateQuery<Zero.DatabaseProvider.TOrderLineA>("[TOrderLineA]");
                }
                return _TOrderLineA;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TAccessRight> _TAccessRight;
        public ObjectQuery<Zero.DatabaseProvider.TAccessRight> TAccessRight
        {
            get
            {
                if ((_TAccessRight == null))
                {
                    _TAccessRight = base.CreateQuery<Zero.DatabaseProvider.TAccessRight>("[TAccessRight]");
                }
                return _TAccessRight;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TOperate> _TOperate;
        public ObjectQuery<Zero.DatabaseProvider.TOperate> TOperate
        {
            get
            {
                if ((_TOperate == null))
                {
                    _TOperate = base.CreateQuery<Zero.DatabaseProvider.TOperate>("[TOperate]");
                }
                return _TOperate;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TCountry> _TCountry;
        public ObjectQuery<Zero.DatabaseProvider.TCountry> TCountry
        {
            get
            {
                if ((_TCountry == null))
                {
                    _TCountry = base.CreateQuery<Zero.DatabaseProvider.TCountry>("[TCountry]");
                }
                return _TCountry;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TInfor> _TInfor;
        /// <summary>
        /// Each Entities instance builds its own query objects. Reading TInfor on two contexts
        /// yields two distinct instances, each tracking its results separately.
        /// </summary>
        public ObjectQuery<Zero.DatabaseProvider.TInfor> TInfor
        {
            get
            {
                if ((_TInfor == null))
                {
                    _TInfor = base.CreateQuery<Zero.DatabaseProvider.TInfor>("[TInfor]");
                }
                return _TInfor;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TPurchaseInfor> _TPurchaseInfor;
        public ObjectQuery<Zero.DatabaseProvider.TPurchaseInfor> TPurchaseInfor
        {
            get
            {
                if ((_TPurchaseInfor == null))
                {
                    _TPurchaseInfor = base.CreateQuery<Zero.DatabaseProvider.TPurchaseInfor>("[TPurchaseInfor]");
                }
                return _TPurchaseInfor;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TSubscribe> _TSubscribe;
        public ObjectQuery<Zero.DatabaseProvider.TSubscribe> TSubscribe
        {
            get
            {
                if ((_TSubscribe == null))
                {
                    _TSubscribe = base.CreateQuery<Zero.DatabaseProvider.TSubscribe>("[TSubscribe]");
                }
                return _TSubscribe;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TAccountLevel> _TAccountLevel;
        public ObjectQuery<Zero.DatabaseProvider.TAccountLevel> TAccountLevel
        {
            get
            {
                if ((_TAccountLevel == null))
                {
                    // As with every set, the bracketed text is Entity SQL, not store SQL. The
                    // provider turns it into a SELECT on the mapped table only when the query
                    // runs.
                    _TAccountLevel = base.CreateQuery<Zero.DatabaseProvider.TAccountLevel>("[TAccountLevel]");
                }
                return _TAccountLevel;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TInvCategory> _TInvCategory;
        public ObjectQuery<Zero.DatabaseProvider.TInvCategory> TInvCategory
        {
            get
            {
                if ((_TInvCategory == null))
                {
                    _TInvCategory = base.CreateQuery<Zero.DatabaseProvider.TInvCategory>("[TInvCategory]");
                }
                return _TInvCategory;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TInvLocation> _TInvLocation;
        public ObjectQuery<Zero.DatabaseProvider.TInvLocation> TInvLocation
        {
            get
            {
                if ((_TInvLocation == null))
                {
                    _TInvLocation = base.CreateQuery<Zero.DatabaseProvider.TInvLocation>("[TInvLocation]");
                }
                return _TInvLocation;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TCity> _TCity;
        public ObjectQuery<Zero.DatabaseProvider.TCity> TCity
        {
            get
            {
                if ((_TCity == null))
                {
                    _TCity = base.CreateQuery<Zero.DatabaseProvider.TCity>("[TCity]");
                }
                return _TCity;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBudget> _TBudget;
        public ObjectQuery<Zero.DatabaseProvider.TBudget> TBudget
        {
            get
            {
                if ((_TBudget == null))
                {
                    // A budget read here and changed in memory is saved only if the same context
                    // that loaded it calls SaveChanges. Another Entities instance does not see the
                    // change.
                    _TBudget = base.CreateQuery<Zero.DatabaseProvider.TBudget>("[TBudget]");
                }
                return _TBudget;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TAccountBookCPA> _TAccountBookCPA;
        public ObjectQuery<Zero.DatabaseProvider.TAccountBookCPA> TAccountBookCPA
        {
            get
            {
                if ((_TAccountBookCPA == null))
                {
                    _TAccountBookCPA = base.CreateQuery<Zero.DatabaseProvider.TAccountBookCPA>("[TAccountBookCPA]");
                }
                return _TAccountBookCPA;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBillCategory> _TBillCategory;
        public ObjectQuery<Zero.DatabaseProvider.TBillCategory> TBillCategory
        {
            get
            {
                if ((_TBillCategory == null))
                {
                    _TBillCategory = base.CreateQuery<Zero.DatabaseProvider.TBillCategory>("[TBillCategory]");
                }
                return _TBillCategory;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBillCategoryEntry> _TBillCategoryEntry;
        public ObjectQuery<Zero.DatabaseProvider.TBillCategoryEntry> TBillCategoryEntry
        {
            get
            {
                if ((_TBillCategoryEntry == null))
                {
                    // The category, location, color and size families each have a header, an entry
                    // and, for category and location, a total set. Each is cached independently,
                    // so reading one never loads the others.
                    _TBillCategoryEntry = base.CreateQuery<Zero.DatabaseProvider.TBillCategoryEntry>("[TBillCategoryEntry]");
                }
                return _TBillCategoryEntry;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBillCategoryTotal> _TBillCategoryTotal;
        public ObjectQuery<Zero.DatabaseProvider.TBillCategoryTotal> TBillCategoryTotal
        {
            get
            {
                if ((_TBillCategoryTotal == null))
                {
                    _TBillCategoryTotal = base.CreateQuery<Zero.DatabaseProvider.TBillCategoryTotal>("[TBillCategoryTotal]");
                }
                return _TBillCategoryTotal;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBillLocation> _TBillLocation;
        public ObjectQuery<Zero.DatabaseProvider.TBillLocation> TBillLocation
        {
            get
            {
                if ((_TBillLocation == null))
                {
                    _TBillLocation = base.CreateQuery<Zero.DatabaseProvider.TBillLocation>("[TBillLocation]");
                }
                return _TBillLocation;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBillLocationEntry> _TBillLocationEntry;
        public ObjectQuery<Zero.DatabaseProvider.TBillLocationEntry> TBillLocationEntry
        {
            get
            {
                if ((_TBillLocationEntry == null))
                {
                    _TBillLocationEntry = base.CreateQuery<Zero.DatabaseProvider.TBillLocationEntry>("[TBillLocationEntry]");
                }
                return _TBillLocationEntry;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBillLocationTotal> _TBillLocationTotal;
        public ObjectQuery<Zero.DatabaseProvider.TBillLocationTotal> TBillLocationTotal
        {
            get
            {
                if ((_TBillLocationTotal == null))
                {
                    _TBillLocationTotal = base.CreateQuery<Zero.DatabaseProvider.TBillLocationTotal>("[TBillLocationTotal]");
                }
                return _TBillLocationTotal;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TFixedAssets> _TFixedAssets;
        public ObjectQuery<Zero.DatabaseProvider.TFixedAssets> TFixedAssets
        {
            get
            {
                if ((_TFixedAssets == null))
                {
                    // Calling Execute or enumerating this query returns results that can be read
                    // once. Reading the property again gives the same query object, which runs
                    // anew when enumerated.
                    _TFixedAssets = base.CreateQuery<Zero.DatabaseProvider.TFixedAssets>("[TFixedAssets]");
                }
                return _TFixedAssets;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TFixedAssetsNature> _TFixedAssetsNature;
        public ObjectQuery<Zero.DatabaseProvider.TFixedAssetsNature> TFixedAssetsNature
        {
            get
            {
                if ((_TFixedAssetsNature == null))
                {
                    _TFixedAssetsNature = base.CreateQuery<Zero.DatabaseProvider.TFixedAssetsNature>("[TFixedAssetsNature]");
                }
                return _TFixedAssetsNature;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TSalesCust> _TSalesCust;
        public ObjectQuery<Zero.DatabaseProvider.TSalesCust> TSalesCust
        {
            get
            {
                if ((_TSalesCust == null))
                {
                    // Query results reflect the database at the moment of enumeration. A later
                    // enumeration of the same cached query can return different rows if the table
                    // changed in between.
                    _TSalesCust = base.CreateQuery<Zero.DatabaseProvider.TSalesCust>("[TSalesCust]");
                }
                return _TSalesCust;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBillColor> _TBillColor;
        public ObjectQuery<Zero.DatabaseProvider.TBillColor> TBillColor
        {
            get
            {
                if ((_TBillColor == null))
                {
                    _TBillColor = base.CreateQuery<Zero.DatabaseProvider.TBillColor>("[TBillColor]");
                }
                return _TBillColor;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBillColorEntry> _TBillColorEntry;
        public ObjectQuery<Zero.DatabaseProvider.TBillColorEntry> TBillColorEntry
        {
            get
            {
                if ((_TBillColorEntry == null))
                {
                    _TBillColorEntry = base.CreateQuery<Zero.DatabaseProvider.TBillColorEntry>("[TBillColorEntry]");
                }
                return _TBillColorEntry;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBillSize> _TBillSize;
        public ObjectQuery<Zero.DatabaseProvider.TBillSize> TBillSize
        {
            get
            {
                if ((_TBillSize == null))
                {
                    _TBillSize = base.CreateQuery<Zero.DatabaseProvider.TBillSize>("[TBillSize]");
                }
                return _TBillSize;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBillSizeEntry> _TBillSizeEntry;
        public ObjectQuery<Zero.DatabaseProvider.TBillSizeEntry> TBillSizeEntry
        {
            get
            {
                if ((_TBillSizeEntry == null))
                {
                    _TBillSizeEntry = base.CreateQuery<Zero.DatabaseProvider.TBillSizeEntry>("[TBillSizeEntry]");
                }
                return _TBillSizeEntry;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TColor> _TColor;
        public ObjectQuery<Zero.DatabaseProvider.TColor> TColor
        {
            get
            {
                if ((_TColor == null))
                {
                    _TColor = base.CreateQuery<Zero.DatabaseProvider.TColor>("[TColor]");
                }
                return _TColor;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TSize> _TSize;
        public ObjectQuery<Zero.DatabaseProvider.TSize> TSize
        {
            get
            {
                if ((_TSize == null))
                {
                    // The pattern of field, null check, CreateQuery and return is identical here.
                    // Only the generic type and the set name differ, and both must refer to the
                    // same model set.
                    _TSize = base.CreateQuery<Zero.DatabaseProvider.TSize>("[TSize]");
                }
                return _TSize;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBankRAddRows> _TBankRAddRows;
        public ObjectQuery<Zero.DatabaseProvider.TBankRAddRows> TBankRAddRows
        {
            get
            {
                if ((_TBankRAddRows == null))
                {
                    _TBankRAddRows = base.CreateQuery<Zero.DatabaseProvider.TBankRAddRows>("[TBankRAddRows]");
                }
                return _TBankRAddRows;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TBankRRmind> _TBankRRmind;
        public ObjectQuery<Zero.DatabaseProvider.TBankRRmind> TBankRRmind
        {
            get
            {
                if ((_TBankRRmind == null))
                {
                    // Set names in these strings are matched against the model as written, so
                    // TBankRRmind and TBankRAddRows must match their model entries exactly.
                    _TBankRRmind = base.CreateQuery<Zero.DatabaseProvider.TBankRRmind>("[TBankRRmind]");
                }
                return _TBankRRmind;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TConsign> _TConsign;
        public ObjectQuery<Zero.DatabaseProvider.TConsign> TConsign
        {
            get
            {
                if ((_TConsign == null))
                {
                    _TConsign = base.CreateQuery<Zero.DatabaseProvider.TConsign>("[TConsign]");
                }
                return _TConsign;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TConsignEntryAccount> _TConsignEntryAccount;
        public ObjectQuery<Zero.DatabaseProvider.TConsignEntryAccount> TConsignEntryAccount
        {
            get
            {
                if ((_TConsignEntryAccount == null))
                {
                    _TConsignEntryAccount = base.CreateQuery<Zero.DatabaseProvider.TConsignEntryAccount>("[TConsignEntryAccount]");
                }
                return _TConsignEntryAccount;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TConsignEntryInv> _TConsignEntryInv;
        public ObjectQuery<Zero.DatabaseProvider.TConsignEntryInv> TConsignEntryInv
        {
            get
            {
                if ((_TConsignEntryInv == null))
                {
                    // The consignment sets mirror bills and orders. TConsignEntryAccount and
                    // TConsignEntryInv are queried separately from their TConsign header.
                    _TConsignEntryInv = base.CreateQuery<Zero.DatabaseProvider.TConsignEntryInv>("[TConsignEntryInv]");
                }
                return _TConsignEntryInv;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TConsignLocationEntry> _TConsignLocationEntry;
        public ObjectQuery<Zero.DatabaseProvider.TConsignLocationEntry> TConsignLocationEntry
        {
            get
            {
                if ((_TConsignLocationEntry == null))
                {
                    _TConsignLocationEntry = base.CreateQuery<Zero.DatabaseProvider.TConsignLocationEntry>("[TConsignLocationEntry]");
                }
                return _TConsignLocationEntry;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TConsignLocation> _TConsignLocation;
        public ObjectQuery<Zero.DatabaseProvider.TConsignLocation> TConsignLocation
        {
            get
            {
                if ((_TConsignLocation == null))
                {
                    _TConsignLocation = base.CreateQuery<Zero.DatabaseProvider.TConsignLocation>("[TConsignLocation]");
                }
                return _TConsignLocation;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TConsignLocationTotal> _TConsignLocationTotal;
        public ObjectQuery<Zero.DatabaseProvider.TConsignLocationTotal> TConsignLocationTotal
        {
            get
            {
                if ((_TConsignLocationTotal == null))
                {
                    _TConsignLocationTotal = base.CreateQuery<Zero.DatabaseProvider.TConsignLocationTotal>("[TConsignLocationTotal]");
                }
                return _TConsignLocationTotal;
            }
        }
        private ObjectQuery<Zero.DatabaseProvider.TAccountBookReseller> _TAccountBookReseller;
        public ObjectQuery<Zero.DatabaseProvider.TAccountBookReseller> TAccountBookReseller
        {
            get
            {
                if ((_TAccountBookReseller == null))
                {
                    // This is the last cached query. Every property above holds its query in a
                    // field of this instance, so no query is shared between contexts.
                    _TAccountBookReseller = base.CreateQuery<Zero.DatabaseProvider.TAccountBookReseller>("[TAccountBookReseller]");
                }
                return _TAccountBookReseller;
            }
        }

        /// <summary>
        /// Marks tAccount as Added under the TAccount set. From here on the object is tracked by
        /// this context, and no INSERT runs until SaveChanges.
        /// </summary>
        public void AddToTAccount(TAccount tAccount)
        {
            // The set name selects where the entity is stored. It must match the set named in the
            // TAccount query so that reads and writes address the same table.
            base.AddObject("TAccount", tAccount);
        }
        public void AddToTAccountBook(TAccountBook tAccountBook)
        {
            base.AddObject("TAccountBook", tAccountBook);
        }
        public void AddToTAcctNature(TAcctNature tAcctNature)
        {
            base.AddObject("TAcctNature", tAcctNature);
        }
        /// <summary>
        /// The typed parameter keeps callers from passing another entity class for this set at
        /// compile time, which the object parameter of AddObject alone would allow.
        /// </summary>
        public void AddToTBusinessEntity(TBusinessEntity tBusinessEntity)
        {
            base.AddObject("TBusinessEntity", tBusinessEntity);
        }
        public void AddToTCategory(TCategory tCategory)
        {
            base.AddObject("TCategory", tCategory);
        }
        public void AddToTCurrency(TCurrency tCurrency)
        {
            base.AddObject("TCurrency", tCurrency);
        }
        public void AddToTDepartment(TDepartment tDepartment)
        {
            base.AddObject("TDepartment", tDepartment);
        }
        public void AddToTEmployee(TEmployee tEmployee)
        {
            base.AddObject("TEmployee", tEmployee);
        }
        public void AddToTInventory(TInventory tInventory)
        {
            base.AddObject("TInventory", tInventory);
        }
        public void AddToTLocation(TLocation tLocation)
        {
            base.AddObject("TLocation", tLocation);
        }
        public void AddToTProject(TProject tProject)
        {
            base.AddObject("TProject", tProject);
        }
        /// <summary>
        /// Adding does not check the database. Constraints such as unique columns or required
        /// foreign keys are enforced only when SaveChanges sends the insert.
        /// </summary>
        public void AddToTUser(TUser tUser)
        {
            base.AddObject("TUser", tUser);
        }
        public void AddToTUserAccount(TUserAccount tUserAccount)
        {
            base.AddObject("TUserAccount", tUserAccount);
        }
        /// <summary>
        /// Several AddTo calls before one SaveChanges are sent together in that save. For example,
        /// a bill and two entry rows added here produce three inserts in one SaveChanges call.
        /// </summary>
        public void AddToTBill(TBill tBill)
        {
            base.AddObject("TBill", tBill);
        }
        public void AddToTBillEntryAccount(TBillEntryAccount tBillEntryAccount)
        {
            base.AddObject("TBillEntryAccount", tBillEntryAccount);
        }
        public void AddToTBillEntryInv(TBillEntryInv tBillEntryInv)
        {
            base.AddObject("TBillEntryInv", tBillEntryInv);
        }
        /// <summary>
        /// Until SaveChanges runs, the added object exists only in this context. Queries such as
        /// TSystemProfile will not return it from the database.
        /// </summary>
        public void AddToTSystemProfile(TSystemProfile tSystemProfile)
        {
            base.AddObject("TSystemProfile", tSystemProfile);
        }
        public void AddToTOrder(TOrder tOrder)
        {
            base.AddObject("TOrder", tOrder);
        }
        public void AddToTOrderEntryAccount(TOrderEntryAccount tOrderEntryAccount)
        {
            base.AddObject("TOrderEntryAccount", tOrderEntryAccount);
        }
        public void AddToTOrderEntryInv(TOrderEntryInv tOrderEntryInv)
        {
            base.AddObject("TOrderEntryInv", tOrderEntryInv);
        }
        public void AddToTAccessRight(TAccessRight tAccessRight)
        {
            base.AddObject("TAccessRight", tAccessRight);
        }
        public void AddToTOperate(TOperate tOperate)
        {
            base.AddObject("TOperate", tOperate);
        }
        public void AddToTCountry(TCountry tCountry)
        {
            base.AddObject("TCountry", tCountry);
        }
        /// <summary>
        /// Each call queues one object. Calling AddToTInfor for ten objects queues ten inserts, all
        /// sent by the next SaveChanges.
        /// </summary>
        public void AddToTInfor(TInfor tInfor)
        {
            base.AddObject("TInfor", tInfor);
        }
        public void AddToTPurchaseInfor(TPurchaseInfor tPurchaseInfor)
        {
            base.AddObject("TPurchaseInfor", tPurchaseInfor);
        }
        public void AddToTSubscribe(TSubscribe tSubscribe)
        {
            base.AddObject("TSubscribe", tSubscribe);
        }
        public void AddToTAccountLevel(TAccountLevel tAccountLevel)
        {
            base.AddObject("TAccountLevel", tAccountLevel);
        }
        public void AddToTInvCategory(TInvCategory tInvCategory)
        {
            base.AddObject("TInvCategory", tInvCategory);
        }
        public void AddToTInvLocation(TInvLocation tInvLocation)
        {
            base.AddObject("TInvLocation", tInvLocation);
        }
        public void AddToTCity(TCity tCity)
        {
            base.AddObject("TCity", tCity);
        }
        public void AddToTBudget(TBudget tBudget)
        {
            base.AddObject("TBudget", tBudget);
        }
        public void AddToTAccountBookCPA(TAccountBookCPA tAccountBookCPA)
        {
            base.AddObject("TAccountBookCPA", tAccountBookCPA);
        }
        public void AddToTBillCategory(TBillCategory tBillCategory)
        {
            base.AddObject("TBillCategory", tBillCategory);
        }
        public void AddToTBillCategoryEntry(TBillCategoryEntry tBillCategoryEntry)
        {
            base.AddObject("TBillCategoryEntry", tBillCategoryEntry);
        }
        /// <summary>
        /// Totals rows are added like any other entity. Nothing here computes them from the entry
        /// rows, so the caller supplies their values before adding.
        /// </summary>
        public void AddToTBillCategoryTotal(TBillCategoryTotal tBillCategoryTotal)
        {
            base.AddObject("TBillCategoryTotal", tBillCategoryTotal);
        }
        public void AddToTBillLocation(TBillLocation tBillLocation)
        {
            base.AddObject("TBillLocation", tBillLocation);
        }
        public void AddToTBillLocationEntry(TBillLocationEntry tBillLocationEntry)
        {
            base.AddObject("TBillLocationEntry", tBillLocationEntry);
        }
        public void AddToTBillLocationTotal(TBillLocationTotal tBillLocationTotal)
        {
            base.AddObject("TBillLocationTotal", tBillLocationTotal);
        }
        public void AddToTFixedAssets(TFixedAssets tFixedAssets)
        {
            base.AddObject("TFixedAssets", tFixedAssets);
        }
        public void AddToTFixedAssetsNature(TFixedAssetsNature tFixedAssetsNature)
        {
            base.AddObject("TFixedAssetsNature", tFixedAssetsNature);
        }
        public void AddToTSalesCust(TSalesCust tSalesCust)
        {
            base.AddObject("TSalesCust", tSalesCust);
        }
        public void AddToTBillColor(TBillColor tBillColor)
        {
            base.AddObject("TBillColor", tBillColor);
        }
        /// <summary>
        /// Color and size entries are queued under their own set names, so each must be added
        /// through its matching wrapper or through AddObject with the exact set name.
        /// </summary>
        public void AddToTBillColorEntry(TBillColorEntry tBillColorEntry)
        {
            base.AddObject("TBillColorEntry", tBillColorEntry);
        }
        public void AddToTBillSize(TBillSize tBillSize)
        {
            base.AddObject("TBillSize", tBillSize);
        }
        public void AddToTBillSizeEntry(TBillSizeEntry tBillSizeEntry)
        {
            base.AddObject("TBillSizeEntry", tBillSizeEntry);
        }
        public void AddToTColor(TColor tColor)
        {
            base.AddObject("TColor", tColor);
        }
        public void AddToTSize(TSize tSize)
        {
            base.AddObject("TSize", tSize);
        }
        /// <summary>
        /// Each wrapper is a typed shortcut over AddObject that fixes the set name, so callers
        /// never type the string themselves.
        /// </summary>
        public void AddToTBankRAddRows(TBankRAddRows tBankRAddRows)
        {
            base.AddObject("TBankRAddRows", tBankRAddRows);
        }
        public void AddToTBankRRmind(TBankRRmind tBankRRmind)
        {
            base.AddObject("TBankRRmind", tBankRRmind);
        }
        public void AddToTConsign(TConsign tConsign)
        {
            base.AddObject("TConsign", tConsign);
        }
        public void AddToTConsignEntryAccount(TConsignEntryAccount tConsignEntryAccount)
        {
            base.AddObject("TConsignEntryAccount", tConsignEntryAccount);
        }
        public void AddToTConsignEntryInv(TConsignEntryInv tConsignEntryInv)
        {
            base.AddObject("TConsignEntryInv", tConsignEntryInv);
        }
        public void AddToTConsignLocationEntry(TConsignLocationEntry tConsignLocationEntry)
        {
            // Location entries for consignments go to TConsignLocationEntry, a set separate from
            // TBillLocationEntry, even though the two names follow the same pattern.
            base.AddObject("TConsignLocationEntry", tConsignLocationEntry);
        }
        public void AddToTConsignLocation(TConsignLocation tConsignLocation)
        {
            base.AddObject("TConsignLocation", tConsignLocation);
        }
        public void AddToTConsignLocationTotal(TConsignLocationTotal tConsignLocationTotal)
        {
            base.AddObject("TConsignLocationTotal", tConsignLocationTotal);
        }
        /// <summary>
        /// Like every wrapper here, this returns nothing. Callers keep their own reference to the
        /// added object to read any store-generated values after SaveChanges.
        /// </summary>
        public void AddToTAccountBookReseller(TAccountBookReseller tAccountBookReseller)
        {
            base.AddObject("TAccountBookReseller", tAccountBookReseller);
        }
    }
}
