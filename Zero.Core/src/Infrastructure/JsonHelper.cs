namespace Zero.Core.Infrastructure
{
    // Ajax 返回结果: { type, message }
    public static class JsonHelper
    {
        public static object GetErrorJson(string message, string controlName)
        {
            return new { type = JsonCallBackType.Error, message = new MessageJson { Key = "", Value = message, ControlName = controlName } };
        }

        public static object GetSuccessJson()
        {
            return GetSuccessJson("");
        }

        public static object GetSuccessJson(string message)
        {
            return new { type = JsonCallBackType.Success, message = new MessageJson { Key = "", Value = message, ControlName = "" } };
        }

        public static object GetUrlJson(string url)
        {
            return new { type = JsonCallBackType.Success, message = new MessageJson { Key = "url", Value = url, ControlName = "" } };
        }
    }
}
