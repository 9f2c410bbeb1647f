using System;
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// Not a CoreModel, so offer changes raise no notifications.
    /// </summary>
    public abstract class OfferModel
    {
        /// <summary>
        /// Back reference to the owning variant; Variant.Offers should contain this offer.
        /// </summary>
        public abstract VariantModel Variant { get; set; }

        /// <summary>
        /// The identifier of an Offer object within Media Services Portal.
        /// Expected format: An integer between 1 and 2,147,483,647.
        /// </summary>
        public abstract Int32 Id { get; set; }

        /// <summary>
        /// Indicates the number of seconds that an offer should be rendered by a cache after the offer is opened by the app.
        /// Expected format: An integer value greater than 0.
        /// </summary>
        public abstract Int32 LicenseSeconds { get; set; }

        /// <summary>
        /// The type of Offer as provided by a Content Provider through the Media Services Portal.
        /// Expected format: Either Rental, Purchase or FreePreview.
        /// These are the known values that are supported by the Media Services Portal
        /// and the Video Platform. They are set in the class Offer.
        /// </summary>
        public abstract String OfferType { get; set; }

        /// <summary>
        /// Indicates the pricing of an offer.
        /// Expected format: Price of offer in US Dollars.
        /// </summary>
        public abstract Decimal Price { get; set; }

        /// <summary>
        /// The date an offer takes space from publish.
        /// Expected format: Any valid DateTime.
        /// </summary>
        public abstract DateTime StartTime { get; set; }

        /// <summary>
        /// The date an offer is removed from the shelves of publish.
        /// Expected format: Any valid DateTime.
        /// </summary>
        public abstract DateTime StopTime { get; set; }

        /// <summary>
        /// Indicates the number of seconds that an offer indicates a user can play the media item.
        /// Expected format: An integer value greater than 0.
        /// </summary>
        public abstract Int32 ViewingSeconds { get; set; }
    }
}
