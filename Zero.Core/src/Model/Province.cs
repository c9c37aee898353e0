namespace Zero.Core.Model
{
    public class Province
    {
        public string City { get; set; }

        public string Country { get; set; }

        public decimal Tax { get; set; }
    }
}
