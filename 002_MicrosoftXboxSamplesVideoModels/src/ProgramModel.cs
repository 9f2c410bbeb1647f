/*
 * Abstract program on top of MediaContentModel, adding duration, video location, advertising and
 * trailer ids, prices and a purchasing content type, all hidden from XmlSerializer.
 */
using System;
using System.Xml.Serialization;
namespace Microsoft.Xbox.Samples.Video.Models
{
    public abstract class ProgramModel : MediaContentModel
    {
        [XmlIgnore]
        public abstract TimeSpan Duration { get; set; }

        /// <summary>
        /// Will be resolved via media asset id at playback time if null.
        /// </summary>
        [XmlIgnore]
        public abstract Uri Video { get; set; }

        [XmlIgnore]
        public abstract String AdvertisingId { get; set; }

        /// <summary>
        /// Decimal keeps base-10 prices such as 3.99 exact.
        /// </summary>
        [XmlIgnore]
        public abstract Decimal PurchasePrice { get; set; }

        [XmlIgnore]
        public abstract Decimal RentalPrice { get; set; }

        [XmlIgnore]
        public abstract PurchasingContentType PurchasingContentType { get; set; }

        [XmlIgnore]
        public abstract String TrailerId { get; set; }
    }
}
