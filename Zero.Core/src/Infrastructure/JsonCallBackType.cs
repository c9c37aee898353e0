namespace Zero.Core.Infrastructure
{
    public static class JsonCallBackType
    {
        public const string Success = "Success";
        public const string Error = "Error";
        public const string ErrorUnknow = "ErrorUnknow";
    }
}
