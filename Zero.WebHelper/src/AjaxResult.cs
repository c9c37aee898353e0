namespace Zero.WebHelper
{
    // Ajax 返回结果: { type, message }
    public class AjaxResult<TType, TMessage>
    {
        public AjaxResult(TType type, TMessage message)
        {
            this.type = type;
            this.message = message;
        }

        public TType type { get; set; }

        public TMessage message { get; set; }
    }
}
