/*
 * Gathers values for the activation page's markup. These are a hardware string built from WMI, the
 * current language, the licensed shop count read from the TInfor row keyed "UserCount", and a
 * one-letter edition code taken from configuration.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.DatabaseProvider;
using System.Linq.Expressions;
using System.Management;
using Zero.WebHelper;
using Unity;

namespace QuadaVan.Soft
{
    public partial class Active : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the processor id followed directly by a disk model, as built by GetCpuId.
        /// </summary>
        protected string CPUID;
        protected int UserAccount = 0;//网店授权数量
        protected string Edition = "";
        protected string language = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            CPUID = GetCpuId();
            Entities entity = new Entities();
            ICommonInformation CommonInformation = Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();
            language = CommonInformation.GetLanguage();
            TInfor model = entity.TInfor.FirstOrDefault(c => c.FKey == "UserCount");
            if (model != null)
            {
                // A missing row or a non-numeric FValue leaves UserAccount at 0.
                int.TryParse(model.FValue, out UserAccount);
            }

            Edition = ConfigerHelper.GetString("SoftEdition");//S P
            // The comparison is exact and case-sensitive, so only "Standard" yields S, and every
            // other value yields P.
            if (Edition == "Standard")
            {
                Edition = "S";
            }
            else
            {
                Edition = "P";
            }
        }
        /// <summary>
        /// Each loop takes only the first WMI instance and breaks. The disk model is appended with
        /// no separator. If no processor is listed, the result is just the disk model, because null
        /// plus a string gives the string. If neither class has instances, the result is null.
        /// </summary>
        private string GetCpuId()
        {
            ManagementClass cimobject1 = new ManagementClass("Win32_Processor");
            ManagementObjectCollection moc1 = cimobject1.GetInstances();
            string strCpuID = null;
            foreach (ManagementObject mo1 in moc1)
            {
                strCpuID = mo1.Properties["ProcessorId"].Value.ToString();
                break;
            }
            cimobject1 = new ManagementClass("Win32_DiskDrive");
            ManagementObjectCollection moc = cimobject1.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                strCpuID += mo.Properties["Model"].Value.ToString();
                break;
            }
            return strCpuID;
        }
    }
}
