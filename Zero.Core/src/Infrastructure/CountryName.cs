namespace Zero.Core.Infrastructure
{
    // 有特别税制的国家: TAccountBook.FCountry
    public static class CountryName
    {
        public const string Australia = "Australia";

        public const string NewZealand = "New Zealand";

        public const string Canada = "Canada";

        public const string USA = "United States";

        public const string India = "India";

        public const string English = "United Kingdom";
    }
}
