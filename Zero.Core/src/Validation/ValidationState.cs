using System.Collections.Generic;

namespace Zero.Core.Validation
{
    // 一个对象的校验结果: 出错的字段 -> 错误信息
    public class ValidationState
    {
        public ValidationState()
        {
            Errors = new Dictionary<string, string>();
        }

        public IDictionary<string, string> Errors { get; private set; }

        public bool IsValid
        {
            get { return Errors.Count == 0; }
        }
    }
}
