namespace Zero.Core.Model
{
    public class AccessRight
    {
        public long IDAB { get; set; }

        public long IDUser { get; set; }

        public int IsAccessRight { get; set; }

        public string ObjectNO { get; set; }

        public string Operate { get; set; }
    }
}
