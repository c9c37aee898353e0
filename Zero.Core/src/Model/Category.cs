namespace Zero.Core.Model
{
    public class Category
    {
        public long IDAB { get; set; }

        public long IDCategory { get; set; }

        public string Name { get; set; }
    }
}
