namespace Zero.Core.Model
{
    public class Category
    {
        public long IDAB { get; set; }

        public int IDCategory { get; set; }

        public string Name { get; set; }
    }
}
