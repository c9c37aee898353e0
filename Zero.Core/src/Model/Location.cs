namespace Zero.Core.Model
{
    public class Location
    {
        public long IDAB { get; set; }

        public long IDLocation { get; set; }

        public short IsConsignmnet { get; set; }

        public string Name { get; set; }
    }
}
