/*
 * Abstract entry with display fields hidden from XmlSerializer, plus EntryType, a TargetPage Uri
 * and TargetPageParameters, which stay serializable.
 */
using System;
using System.Xml.Serialization;
namespace Microsoft.Xbox.Samples.Video.Models
{
    public abstract class UIEntryModel : CoreModel
    {
        [XmlIgnore]
        public abstract string Id { get; set; }

        [XmlIgnore]
        public abstract Int32 Number { get; set; }

        [XmlIgnore]
        public abstract String Title { get; set; }

        [XmlIgnore]
        public abstract String Description { get; set; }

        [XmlIgnore]
        public abstract Uri Thumbnail { get; set; }

        [XmlIgnore]
        public abstract Uri PosterArt { get; set; }

        public abstract String EntryType { get; set; }

        public abstract Uri TargetPage { get; set; }

        /// <summary>
        /// Typed as CoreModel, so any model in this namespace, such as a MovieModel, can be held
        /// here.
        /// </summary>
        public abstract CoreModel TargetPageParameters { get; set; }
    }
}
