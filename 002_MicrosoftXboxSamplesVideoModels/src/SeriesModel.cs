using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// SeasonCount and EpisodeCount are stored, so they can differ from Episodes.Count.
    /// </summary>
    public abstract class SeriesModel : MediaContentModel
    {
        [XmlIgnore]
        public abstract Int32 SeriesId { get; set; }

        [XmlIgnore]
        public abstract Int32 SeasonCount { get; set; }

        [XmlIgnore]
        public abstract Int32 EpisodeCount { get; set; }

        [XmlIgnore]
        public abstract List<EpisodeModel> Episodes { get; set; }


        /// <summary>
        /// The type of content. Can be derived based on what kind
        /// of content is being instantiated, so it's read-only here.
        /// </summary>
        public override ContentRatingType ContentRatingType
        {
            // Must stay TV to match EpisodeModel for consistent rating checks.
            get { return Models.ContentRatingType.TV; }
        }
    }
}
