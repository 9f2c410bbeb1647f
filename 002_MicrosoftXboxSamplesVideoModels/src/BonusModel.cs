using System.Xml.Serialization;
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// Bonus clips share the Movie rating scheme rather than having one of their own.
    /// </summary>
    public abstract class BonusModel : ProgramModel
    {
        /// <summary>
        /// The type of content. Can be derived based on what kind
        /// of content is being instantiated, so it's read-only here.
        /// </summary>
        public override ContentRatingType ContentRatingType
        {
            get
            {
                // Hard-coded, so a bonus cannot carry a TV rating.
                return ContentRatingType.Movie;
            }
        }
    }
}
