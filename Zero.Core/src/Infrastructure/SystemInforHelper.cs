namespace Zero.Core.Infrastructure
{
    public static class SystemInforHelper
    {
        // TInfor.FKey: 桌面版登录密码
        public const string PasswoarKey = "Password";
    }
}
