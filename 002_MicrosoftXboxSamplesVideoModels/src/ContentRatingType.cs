/*
 * Kinds of content; the concrete model overrides return Movie or TV.
 */
namespace Microsoft.Xbox.Samples.Video.Models
{
    public enum ContentRatingType
    {
        Movie,
        TV,
        Unrated
    }
}
