namespace Zero.Core.Infrastructure
{
    public static class EnumHelper
    {
        public enum Status
        {
            Disable = 0,
            Enable = 1
        }
    }
}
