namespace Zero.Core.Infrastructure
{
    public class RegularExpressions : IRegularExpressions
    {
        public string Email
        {
            get { return @"^[\w\.\-+]+@[\w\-]+(\.[\w\-]+)+$"; }
        }
    }
}
