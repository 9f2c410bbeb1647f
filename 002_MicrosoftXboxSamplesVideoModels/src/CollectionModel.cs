/*
 * Abstract description of a titled, numbered collection with an id and two images; subclasses
 * supply the storage and XmlSerializer skips every member.
 */
using System;
using System.Xml.Serialization;
namespace Microsoft.Xbox.Samples.Video.Models
{
    public abstract class CollectionModel : CoreModel
    {
        [XmlIgnore]
        public abstract String Id { get; set; }

        [XmlIgnore]
        public abstract Int32 Number { get; set; }

        [XmlIgnore]
        public abstract String Title { get; set; }

        [XmlIgnore]
        public abstract Uri Thumbnail { get; set; }

        [XmlIgnore]
        public abstract Uri PosterArt { get; set; }
    }
}
