/// <summary>
/// Enumerates six transaction error codes, from unknown to product not available.
/// </summary>
public enum IOSTransactionErrorCode
{
    SKErrorUnknown,
    SKErrorClientInvalid,
    SKErrorPaymentCancelled,
    SKErrorPaymentInvalid,
    SKErrorPaymentNotAllowed,
    SKErrorStoreProductNotAvailable
}
