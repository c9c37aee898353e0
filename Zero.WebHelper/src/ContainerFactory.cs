/*
 * Builds a Unity dependency-injection container for the web layer. It registers each configured
 * connection string as a named string, then maps the core service, validator and transform
 * interfaces to their implementations. Finally it creates a child container, applies the default
 * Unity configuration section to it, and returns the child. When resolving through the child, its
 * config-file registrations take precedence, and anything unregistered there falls back to the
 * parent.
 */
using Unity;
using Microsoft.Practices.Unity.Configuration;
using System.Configuration;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.Core.Transform;
using Zero.Core.Validation;

namespace Zero.WebHelper
{
    public class ContainerFactory
    {
        /// <summary>
        /// Each call builds a fresh parent and child pair, since nothing is cached, so singletons
        /// registered here are shared only within one returned container.
        /// </summary>
        public IUnityContainer GetZeroContainer()
        {
            IUnityContainer container = new UnityContainer();

            //set connection string to container
            foreach (ConnectionStringSettings item in ConfigurationManager.ConnectionStrings)
            {
                // Instances are keyed by the connection string's name, so resolving a string by
                // that name yields the raw connection string. A repeated name replaces the earlier
                // registration.
                container.RegisterInstance(item.Name, item.ConnectionString);
            }

            //set container info
            container.RegisterType <IRegularExpressions, RegularExpressions>()
                .RegisterType<IValidationService, ValidationService>()
                .RegisterType<IEmployeeService, EmployeeService>()
                .RegisterType<IBillService, BillService>()
                .RegisterType<IBusinessEntityService, BusinessEntityService>()
                .RegisterType<IAccountBookService, AccountBookService>()
                .RegisterType<ISystemProfileService, SystemProfileService>()
                .RegisterType<ICurrencyService, CurrencyService>()
                .RegisterType<IAccountService, AccountService>()
                .RegisterType<IProjectService, ProjectService>()
                .RegisterType<IInventoryService, InventoryService>()
                .RegisterType<IUserService, UserService>()
                .RegisterType<IAccessRightService, AccessRightService>()
                .RegisterType<IReportService, ReportService>()
                .RegisterType<ICategoryService, CategoryService>()
                .RegisterType<ILocationService, LocationService>()
                .RegisterType<IInforService, InforService>()
                .RegisterType<IPurchaseInforService, PurchaseInforService>()
                .RegisterType<ISubscribeService, SubscribeService>()
                .RegisterType<ICommonInformation, CommonInformation>()
                .RegisterType<IDBOperateService, DBOperateService>()
                .RegisterType<IValidator<Employee>, EmployeeValidator>()
                .RegisterType<IValidator<SystemProfile>, SystemProfileValidator>()
                .RegisterType<IValidator<Expense>, ExpenseValidator>()
                .RegisterType<ITransformBill<Expense>, ExpenseTransform>()
                .RegisterType<ITransformBill<AccountingInput>, AccountingInputTransform>()
                .RegisterType<ITransformBill<Invoice>, InvoiceTransform>()
                .RegisterType<ITransformBill<Purchase>, PurchaseTransform>()
                .RegisterType<ITransformBill<Payment>, PaymentTransform>()
                .RegisterType<ITransformBill<PaymentExp>, PaymentExpTransform>()
                .RegisterType<ITransformBill<Receipt>, ReceiptTransform>()
                .RegisterType<ITransformOrder<SalesOrder>, SalesOrderTransform>()
                .RegisterType<ITransformOrder<PurchaseOrder>, PurchaseOrderTransform>()
                .RegisterType<ITransformBill<GeneralAccounting>, GeneralAccountingTransform>();

            // Created only after the code mappings exist, so that configuration can override them
            // in the child without altering the parent.
            IUnityContainer child = container.CreateChildContainer();

            // If the configuration has no Unity section, the cast yields null and the next line
            // throws.
            UnityConfigurationSection section = (UnityConfigurationSection)ConfigurationManager.GetSection(UnityConfigurationSection.SectionName);
            // Default is the unnamed container element in that section.
            section.Containers.Default.Configure(child);
            //register self
            child.RegisterInstance(child);

            // Because the child was registered as its own instance just above, any component that
            // depends on IUnityContainer receives this child rather than the parent.
            return child;
        }
    }
}
