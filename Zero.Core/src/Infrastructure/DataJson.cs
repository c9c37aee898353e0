namespace Zero.Core.Infrastructure
{
    // 自动完成下拉数据
    public class DataJson
    {
        public long id { get; set; }

        public string label { get; set; }

        public string value { get; set; }

        public string tag { get; set; }

        public string NO { get; set; }
    }
}
