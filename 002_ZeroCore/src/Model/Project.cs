namespace Zero.Core.Model
{
    public class Project
    {
        public long IDAB { get; set; }

        public long IDProj { get; set; }

        public string Name { get; set; }
    }
}
