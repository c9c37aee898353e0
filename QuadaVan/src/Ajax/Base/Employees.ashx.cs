using System.Collections;
using System.Linq;
using System.Web;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.Core.Validation;
using Zero.WebHelper;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// 销售员/采购员列表 (jqGrid: "", 编号, 名称, ID)
    /// </summary>
    public class Employees : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            IEmployeeService service = Helper.getContainer().Resolve<EmployeeService>();
            var rows = service.GetEmployees(c.GetSessionIDAB())
                .Select((e, i) => new JsonRow { id = (i + 1).ToString(), cell = new ArrayList { "", e.NO, e.Name, e.IDEmp } }).ToList();
            context.Response.Write(Json.Get(new { page = 1, total = 1, records = rows.Count, rows = rows }));
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// 保存销售员/采购员 (ID, NO, Name); 校验不通过时返回每个字段的信息
    /// </summary>
    public class SaveEmployee : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            IEmployeeService service = Helper.getContainer().Resolve<EmployeeService>();
            Employee employee = new Employee
            {
                IDAB = c.GetSessionIDAB(),
                IDEmp = RequestHelper.GetLong("ID", 0),
                NO = RequestHelper.GetString("NO", ""),
                Name = RequestHelper.GetString("Name", "")
            };
            ValidationStateDictionary validationState;
            Employee newEmployee;
            if (employee.IDEmp > 0)
            {
                service.EditEmployee(employee, out validationState, out newEmployee);
            }
            else
            {
                service.AddEmployee(employee, out validationState, out newEmployee);
            }
            if (!validationState.IsValid)
            {
                context.Response.Write(Json.Get(validationState.Values.SelectMany(s => s.Errors)
                    .Select(e => new MessageJson { Key = "error", Value = e.Value, ControlName = e.Key }).ToList()));
                return;
            }
            context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/EmployeeList.aspx")));
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
