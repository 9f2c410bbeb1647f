using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// Shared contract for catalogue items; every member is excluded from XML serialization.
    /// </summary>
    public abstract class MediaContentModel : CoreModel
    {
        /// <summary>
        /// Integer here, while MediaAssetId is the string asset identifier; the two are separate
        /// keys.
        /// </summary>
        [XmlIgnore]
        public abstract Int32 Id { get; set; }

        [XmlIgnore]
        public abstract Double StarRating { get; set; }

        [XmlIgnore]
        public abstract String Description { get; set; }

        [XmlIgnore]
        public abstract Boolean HasSubtitles { get; set; }

        [XmlIgnore]
        public abstract Boolean HighDef { get; set; }

        [XmlIgnore]
        public abstract String Language { get; set; }

        [XmlIgnore]
        public abstract Uri Thumbnail { get; set; }

        [XmlIgnore]
        public abstract Uri PosterArt { get; set; }

        [XmlIgnore]
        public abstract Uri PublisherLogo { get; set; }

        [XmlIgnore]
        public abstract String PublisherName { get; set; }

        [XmlIgnore]
        public abstract Int32 ReleaseYear { get; set; }

        [XmlIgnore]
        public abstract String Title { get; set; }

        [XmlIgnore]
        public abstract List<CastAndCrewmemberModel> CastAndCrew { get; set; }

        [XmlIgnore]
        public abstract List<CategoryModel> Categories { get; set; }

        /// <summary>
        /// The unique identifier for this asset
        /// </summary>
        [XmlIgnore]
        public abstract String MediaAssetId { get; set; }

        /// <summary>
        /// The type of content. Can be derived based on what kind
        /// of content is being instantiated, so it's read-only here.
        /// </summary>
        [XmlIgnore]
        public abstract ContentRatingType ContentRatingType { get; }

        /// <summary>
        /// The ParentalRatingSystem defines the ratings scheme
        /// used for the ParentalRating property value. For instance,
        /// US-MPAA, US-TVPG, etc. See the Parental Ratings schemes page on
        /// Media Services Portal for all valid ParentalRatingSystems.
        /// </summary>
        [XmlIgnore]
        public abstract Int32 ParentalRating { get; set; }

        /// <summary>
        /// The ParentalRatingValue is the value of the specific rating issued
        /// by a ParentalRatingSystem. For instance, if the ParentalRatingSystem
        /// is US-MPAA, the value could be G or PG.
        /// </summary>
        [XmlIgnore]
        public abstract Int32 ParentalRatingSystem { get; set; }

        /// <summary>
        /// Each variant points back to its content through VariantModel.Content, so both sides
        /// should agree.
        /// </summary>
        [XmlIgnore]
        public abstract List<VariantModel> Variants { get; set; }

        /// <summary>
        /// Ids of containing items, such as bundles or series, matched against
        /// MediaContentModel.Id.
        /// </summary>
        [XmlIgnore]
        public abstract List<Int32> ContainerIds { get; set; }
    }
}
