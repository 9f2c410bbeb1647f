/*
 * Whether a program is bought outright or covered by a subscription.
 */
namespace Microsoft.Xbox.Samples.Video.Models
{
    public enum PurchasingContentType
    {
        PurchasablePremiumContent,
        ContentUnderSubscription
    }
}
