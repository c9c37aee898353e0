using System.Configuration.Install;
using System.IO;

namespace Zero
{
    public partial class CustomInstaller
    {
        public CustomInstaller()
        {
            InitializeComponent();
            //安装程序 (Windows Installer, installutil) 在 Install 之前设置 Context; Mono 的 installutil 不设置
            Context = new InstallContext();
            logFilePath = Path.Combine(Path.GetTempPath(), "DraviNexSetup.log");
            sql1 = GetSql("sql1.sql");
            sql11 = GetSql("sql11.sql");
            sql12 = GetSql("sql12.sql");
            sqldrop = GetSql("sqldrop.sql");
        }
    }
}
