/// <summary>
/// Result of a sale as the sale reply reports it (On_SaleItemSucceed passes OPERATE_SUCCESS).
/// </summary>
public enum USER_INVENTORY_MANIPULATION_ERRCODE
{
    SALE_SUCCESS = EServerError.OPERATE_SUCCESS,
}
