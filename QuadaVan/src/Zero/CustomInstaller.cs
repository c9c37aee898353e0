/*
 * Sets up and removes the product as a .NET Installer. Install creates the database from SQL
 * scripts embedded in the assembly, unless a ServerIP parameter is given. It then creates the
 * program folder and grants NETWORK SERVICE full rights on it. OnCommitting keeps an install
 * counter in the current user's registry and stops a fourth install. Rollback deletes the program
 * folder, and Uninstall drops the database and deletes its files along with the uploads folder and
 * the desktop shortcut. Every step writes through Log, which appends to logFilePath.
 */
using System;
using System.IO;
using System.Reflection;
using System.Configuration;
using System.Configuration.Install;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using System.Management;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo; 
using Microsoft.SqlServer.Management.Common;
using Zero;
using Microsoft.Win32;
using Zero.Core.Infrastructure;

namespace Zero
{
    [System.ComponentModel.RunInstaller(true)]
    public partial class CustomInstaller : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Log appends here, and any failure to write is ignored.
        /// </summary>
        string logFilePath;
        /// <summary>
        /// The three scripts are run in the order sql1, sql11, sql12 after the database is created.
        /// </summary>
        string sql1;
        string sql11;
        string sql12;
        /// <summary>
        /// Uninstall runs this script against master.
        /// </summary>
        string sqldrop;

        /// <summary>
        /// Reads an embedded resource whose name is the assembly name, a dot, then Name; for
        /// assembly "X" and Name "a.sql" that is "X.a.sql". Any failure is logged and rethrown.
        /// </summary>
        String GetSql(String Name)
        {
            try
            {
                Assembly assm = Assembly.GetExecutingAssembly();
                Stream strm = assm.GetManifestResourceStream(
                    assm.GetName().Name + "." + Name);
                Log(assm.GetName().Name + "." + Name);
                StreamReader reader = new StreamReader(strm);
                return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                Log(ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// Connects with Windows authentication to the given catalog on the local named instance
        /// and runs the script through SMO, whose ExecuteNonQuery accepts scripts split into
        /// batches with GO.
        /// </summary>
        void ExecuteSql(String dbName, String Sql)
        {
            //调用系统安装时用
            string sqlConnectionString = String.Format("Data Source=.\\dravinex;Initial Catalog={0};Integrated Security=True;", dbName);

            using (SqlConnection serverConnection = new SqlConnection(sqlConnectionString))
            {
                try
                {
                    Microsoft.SqlServer.Management.Smo.Server server =
                        new Microsoft.SqlServer.Management.Smo.Server(new ServerConnection(serverConnection));
                    server.ConnectionContext.ExecuteNonQuery(Sql);
                }
                catch (Exception ex)
                {
                    Log(ex.ToString());
                    throw;
                }
            }
        }
        /// <summary>
        /// 添加数据库
        /// </summary>
        protected void AddDBTable()
        {
            // The database has to exist before the three scripts can run in it. Each failure is
            // logged and rethrown, so a failed script aborts the install.
            try
            {
                //执行sql
                ExecuteSql("master", "Create Database WAPRO");
                ExecuteSql("WAPRO", sql1);
                ExecuteSql("WAPRO", sql11);
                ExecuteSql("WAPRO", sql12);
            }
            catch (Exception ex)
            {
                Log(ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// The counter is stored under the current user's Software key. For example, if Countpro is
        /// 2 it is raised to 3, and the next commit then finds 3 and throws InstallException, which
        /// stops the install. A value that cannot be parsed counts as 0.
        /// </summary>
        protected override void OnCommitting(System.Collections.IDictionary savedState)
        {
            //最多可安装3个一样的Pro产品

            RegistryKey softRegistry = Registry.CurrentUser.OpenSubKey("Software", true);
            RegistryKey dravinex = softRegistry.OpenSubKey("DraviNex", true);
            if (dravinex != null)
            {
                int count = 0;
                int.TryParse(dravinex.GetValue("Countpro").ToString(), out count);
                 
                if (( count) >= 3)
                {
                    throw new InstallException("You have installed the DraviNex Professional Accounting Software for 3 times before, or this Software already existed in this computer, that it cannot be installed again !");
                }
                else
                {
                    dravinex.SetValue("Countpro", count + 1);
                }
            }
            else
            {
                // On the first install the key is created with this product's counter at 1 and two
                // other counters at 0.
                var key = softRegistry.CreateSubKey("DraviNex");
                key.SetValue("Countpro", 1);
                key.SetValue("Countptool", 0);
                key.SetValue("Countstd", 0);
            }

            base.OnCommitting(savedState);
        }

        /// <summary>
        /// 如果出现错误情况,就删除文件夹
        /// </summary>
        /// <param name="stateSaver"></param>
        public override void Rollback(System.Collections.IDictionary stateSaver)
        {
            // After the base rollback, the whole program folder is deleted recursively, including
            // any files already copied.
            base.Rollback(stateSaver);
            String target = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\DraviNex\\DraviNex Professional Accounting Software";
            if (Directory.Exists(target))
            {
                Directory.Delete(target, true);
            }
        }

        /// <summary>
        /// When ServerIP is given, it is only logged and no database is created. Otherwise the
        /// database is built and ip is taken from the network adapters.
        /// </summary>
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            base.Install(stateSaver);

            Log("Setup started");

            string ip = "test";
            //从配置端获取参数
            if (this.Context.Parameters != null && this.Context.Parameters["ServerIP"] != null && !String.IsNullOrEmpty(this.Context.Parameters["ServerIP"].ToString()))
            {
                ip = this.Context.Parameters["ServerIP"].ToString();
                //写入ip
                Log("IP---" + ip);
            }
            else
            {
                //添加数据库
                AddDBTable();
                ip = "localhost";//默认做testserver
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    // Each IP-enabled adapter overwrites ip with its first address, so the last
                    // enabled adapter wins; with none enabled, ip stays "localhost".
                    if (Convert.ToBoolean(mo["ipEnabled"]))
                    {
                        ip = ((string[])(mo["IPAddress"]))[0];
                    }
                }
            }

            //创建目录
            String target = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\DraviNex\\DraviNex Professional Accounting Software\\";
            if (!Directory.Exists(target))
            {
                Directory.CreateDirectory(target);
            }

            OperatingSystem os = System.Environment.OSVersion;
            Process cmd = new Process();
            cmd.StartInfo.FileName = "Cacls.exe";
            // Cacls edits the existing ACL (/e) instead of replacing it, applies the grant to all
            // subfolders (/t), keeps going past errors (/c) and grants NETWORK SERVICE full
            // control (:f).
            cmd.StartInfo.Arguments = " \"" + System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\DraviNex\\DraviNex Professional Accounting Software\" /t /e /c /g \"NETWORK SERVICE\":f ";
            cmd.StartInfo.CreateNoWindow = true;
            cmd.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            cmd.Start();
            // Waiting for Cacls means Install returns only after the permissions are set.
            cmd.WaitForExit();
            Log("IP---End ");
        }

        /// <summary>
        /// 把一行带时间的内容写到日志文件后面
        /// </summary>
        /// <param name="str">日志内容</param>
        public void Log(string str)
        {
            // Each call opens, appends to and closes the file, and exceptions are swallowed so
            // that logging can never fail an install step.
            try
            {
                StreamWriter sw = File.AppendText(logFilePath);
                sw.WriteLine(DateTime.Now.ToString() + " " + str);
                sw.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The uploads folder and the desktop .url shortcut are removed first. The drop script then
        /// runs on master, and only after that are the .mdf and _log.ldf files deleted from the SQL
        /// Server data folder under Program Files, each only if it exists.
        /// </summary>
        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            String target = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\DraviNex\\DraviNex Professional Accounting Software\\Upload\\";
            if (Directory.Exists(target))
            {
                Directory.Delete(target, true);
            }

            string spath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
            spath = spath + "\\DraviNex Pro.url";
            FileInfo file = new FileInfo(spath);
            if (file.Exists)
            {
                file.Delete();
            }

            //删除数据库
            String sql = sqldrop;
            ExecuteSql("master", sql);

            //删除数据库的数据文件
            spath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            spath += "\\Microsoft SQL Server\\MSSQL.1\\MSSQL\\Data\\WAPRO.mdf";
            file = new FileInfo(spath);
            if (file.Exists)
            {
                file.Delete();
            }

            spath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            spath += "\\Microsoft SQL Server\\MSSQL.1\\MSSQL\\Data\\WAPRO_log.ldf";
            file = new FileInfo(spath);
            if (file.Exists)
            {
                file.Delete();
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here, and only when called with disposing
            // true.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion


        #endregion
    }
}
