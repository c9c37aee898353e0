namespace Zero.Core.Model
{
    // 页面录入的订单
    public class PurchaseOrder : Order
    {
    }
}
