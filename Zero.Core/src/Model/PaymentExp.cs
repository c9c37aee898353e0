namespace Zero.Core.Model
{
    // 页面录入的单据
    public class PaymentExp : Bill
    {
    }
}
