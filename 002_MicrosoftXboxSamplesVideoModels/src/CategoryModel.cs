/*
 * Abstract named category that MediaContentModel lists; subclasses store the name.
 */
using System;
using System.Xml.Serialization;
namespace Microsoft.Xbox.Samples.Video.Models
{
    public abstract class CategoryModel : CoreModel
    {
        [XmlIgnore]
        public abstract String Name { get; set; }
    }
}
