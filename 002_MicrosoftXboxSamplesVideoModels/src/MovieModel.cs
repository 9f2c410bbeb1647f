using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// Movies add reviews; ReviewPercent is stored, never computed from Reviews here.
    /// </summary>
    public abstract class MovieModel : ProgramModel
    {
        public abstract List<ReviewModel> Reviews { get; set; }
        public abstract Int32 ReviewPercent { get; set; }


        /// <summary>
        /// The type of content. Can be derived based on what kind
        /// of content is being instantiated, so it's read-only here.
        /// </summary>
        public override ContentRatingType ContentRatingType
        {
            // Fixed per subclass, so a movie always reports the Movie scheme.
            get { return Models.ContentRatingType.Movie; }
        }
    }
}
