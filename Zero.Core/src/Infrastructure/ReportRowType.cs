namespace Zero.Core.Infrastructure
{
    public static class ReportRowType
    {
        public const string BlankRow = "BlankRow";
        public const string DataRow = "DataRow";
        public const string Nature = "Nature";
        public const string NatureTotal = "NatureTotal";
        public const string NoNature = "NoNature";
        public const string NoNatureTotal = "NoNatureTotal";
    }
}
