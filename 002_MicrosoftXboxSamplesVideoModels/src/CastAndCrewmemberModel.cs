/*
 * Abstract description of a person credited on a title, with an id, name, role, character and
 * thumbnail, all left for subclasses and hidden from XmlSerializer.
 */
using System;
using System.Xml.Serialization;
namespace Microsoft.Xbox.Samples.Video.Models
{
    public abstract class CastAndCrewmemberModel : CoreModel
    {
        [XmlIgnore]
        public abstract Int32 Id { get; set; }

        [XmlIgnore]
        public abstract String Character { get; set; }

        [XmlIgnore]
        public abstract String Role { get; set; }

        [XmlIgnore]
        public abstract String Name { get; set; }

        [XmlIgnore]
        public abstract Uri Thumbnail { get; set; }
    }
}
