using System.Collections.Generic;
using System.Xml.Serialization;
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// Groups programs; each program's ContainerIds can list this bundle.
    /// </summary>
    public abstract class BundleModel : MediaContentModel
    {
        [XmlIgnore]
        public abstract List<ProgramModel> Programs { get; set; }

        /// <summary>
        /// The type of content. Can be derived based on what kind
        /// of content is being instantiated, so it's read-only here.
        /// </summary>
        public override ContentRatingType ContentRatingType
        {
            get
            {
                // Bundles use the Movie rating scheme even if they hold episodes.
                return ContentRatingType.Movie;
            }
        }
    }
}
