/*
 * Holds the url, error and msg strings of an upload result.
 */
namespace Zero.WebHelper.ViewModels
{
    public class UploadModel
    {
        public string url { get; set; }
        public string error { get; set; }
        public string msg { get; set; }
    }
}
