/*
 * Plain data holder for an introduction's url, body, title and button name. Each public property
 * only reads and writes its matching private auto-property, with no checks, so every value starts
 * as null.
 */
namespace Zero.WebHelper.ViewModels
{
    public class IntroductionModel
    {
        string _url { get; set; }
        string _body { get; set; }
        string _title { get; set; }
        string _buttonName { get; set; }

        public string url
        {
            get { return _url; }
            set { _url = value; }
        }

        public string body
        {
            get { return _body; }
            set { _body = value; }
        }

        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string buttonName
        {
            get { return _buttonName; }
            set { _buttonName = value; }
        }
    }
}
