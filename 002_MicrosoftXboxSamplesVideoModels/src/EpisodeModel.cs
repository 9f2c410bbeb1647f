using System;
using System.Xml.Serialization;
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// A single episode; Number is its position, read together with SeasonNumber.
    /// </summary>
    public abstract class EpisodeModel : ProgramModel
    {
        [XmlIgnore]
        public abstract Int32 Number { get; set; }

        [XmlIgnore]
        public abstract String SeriesName { get; set; }

        /// <summary>
        /// SeasonNumber with Number together identify the episode within SeriesName.
        /// </summary>
        [XmlIgnore]
        public abstract Int32 SeasonNumber { get; set; }

        /// <summary>
        /// The type of content. Can be derived based on what kind
        /// of content is being instantiated, so it's read-only here.
        /// </summary>
        public override ContentRatingType ContentRatingType
        {
            get
            {
                // Episodes always use the TV rating scheme, matching SeriesModel.
                return ContentRatingType.TV;
            }
        }
    }
}
