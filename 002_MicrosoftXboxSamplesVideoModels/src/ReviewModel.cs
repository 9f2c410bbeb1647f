/*
 * Abstract review with string id, author, comment, icon and source; unlike most models here,
 * nothing is XML-ignored.
 */
using System;
namespace Microsoft.Xbox.Samples.Video.Models
{
    public abstract class ReviewModel : CoreModel
    {
        public abstract String Id { get; set; }

        public abstract String Author { get; set; }

        public abstract String Comment { get; set; }

        public abstract String Icon { get; set; }

        public abstract String Source { get; set; }
    }
}
