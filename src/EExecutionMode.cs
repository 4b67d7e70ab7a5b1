/*
 * Declares six named execution modes, numbered implicitly from zero in order.
 */
namespace KingshopAutoSync
{
    public enum EExecutionMode
    {
        不做任何操作,
        仅下载订单,
        仅同步库存,
        同步库存并下载订单,
        同步库存并下载订单并自动配货,
        仅自动配货
    }
}
