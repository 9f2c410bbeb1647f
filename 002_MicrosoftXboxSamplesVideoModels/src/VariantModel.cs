using System;
using System.Collections.Generic;
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// Not a CoreModel, so changes to a variant raise no property-change notifications.
    /// </summary>
    public abstract class VariantModel
    {
        /// <summary>
        /// Back reference to the owning content; Content.Variants should hold this variant.
        /// </summary>
        public abstract MediaContentModel Content { get; set; }

        /// <summary>
        /// The aspect ratio of the specific media file that is represented by this Variant.
        /// Taken from the HD video media file itself and do not modify.
        /// Expected format: Displayed in decimal and separated by ':' 
        /// Example: 1.33:1
        /// </summary>
        public abstract String AspectRatio { get; set; }

        /// <summary>
        /// The media type of the audio stream. Alias for the codec enumeration.
        /// Expected format: Expected format: One of AC3, AAC, EAC3, MP3, WMA, or PCMU.
        /// These values are enumerated in the Variant class.
        /// </summary>
        public abstract String AudioCodec { get; set; }

        /// <summary>
        /// An indication of whether or not the audio track includes extra lossless audio. This is supported for DTS-HD files.
        /// Expected Format: Any DTS-HD format + extra lossless (XLL) stream are included.
        /// </summary>
        public abstract String AudioType { get; set; }

        /// <summary>
        /// Unique Identifier for the Variant record in the Media Services Portal.
        /// Expected Format: An integer between 1 and 2,147,483,647.
        /// </summary>
        public abstract Int32 Id { get; set; }

        /// <summary>
        /// The video mode.
        /// Expected Format: One of 2D or 3D.
        /// </summary>
        public abstract String Dimensionality { get; set; }

        /// <summary>
        /// Indicates the start time for the free preview period, in seconds, for this variant.
        /// Expected format: A value between 0 and variant length.
        /// This value will default to 0 if not set and the Variant does not include a 'FreePreview' offer.
        /// If the Variant includes a 'FreePreview' offer, this value will be equal to the 'free_preview' offer's start time.
        /// </summary>
        public abstract Int32 FreePreviewStart { get; set; }

        /// <summary>
        /// Indicates the stop time for the free preview period, in seconds, for this variant..
        /// Expected format: A value bewteen 0 and variant length.
        /// This value will default to 0 if not set and the Variant does not include a 'FreePreview' offer.
        /// If the Variant includes a 'FreePreview' offer, this value will be equal to the 'free_preview' offer's stop time.
        /// </summary>
        public abstract Int32 FreePreviewStop { get; set; }

        /// <summary>
        /// This is the ISO 639-2 three letter Language Identifier abbreviation for the language audio .track encoded in the video file.
        /// Expected format: Follows the ISO 639-2 three letter Language Identifier specification.
        /// </summary>
        public abstract String Language { get; set; }

        /// <summary>
        /// Indicates the total runtime of this Variant in seconds.
        /// Expected format: A number greater than 0.
        /// </summary>
        public abstract Int32 LengthSeconds { get; set; }

        /// <summary>
        /// An internal identifier or tag, given by the content provider, to identify editions for display
        /// Expected format: Any number or combination of numbers and letters is acceptable
        /// </summary>
        public abstract String EditionId { get; set; }

        /// <summary>
        /// Denotes whether or not this is the 'Main feature' or a 'Theatrical version'
        /// Expected format: 'Main' or 'Alternate'
        /// </summary>
        public abstract String Type { get; set; }

        /// <summary>
        /// The quality of the video.
        /// Expected format: One of SD (Standard Def), HD1080p, UHD2p160p (Ultra High Def), HD1080i, HD720p, "AuthSource", or Archive.
        /// These are the known enumerations supported by the Platform. They are set in the Variant class.
        /// </summary>
        public abstract String VideoQuality { get; set; }

        /// <summary>
        /// The list of all Offers that are assigned to this Variant according to the Media Services Portal
        /// </summary>
        public abstract List<OfferModel> Offers { get; set; }

        /// <summary>
        /// Whether this variant and its associated file are available on iOS
        /// </summary>
        public abstract Boolean AvailableOnIOS { get; set; }

        /// <summary>
        /// When this is set, the file associated with this variant will be made available inside the Media Services Portal's Windows Desktop App
        /// </summary>
        public abstract Boolean AvailableOnPC { get; set; }

        /// <summary>
        /// Whether this variant and its file will be made available in the Xbox Play Anywhere platform
        /// </summary>
        public abstract Boolean AvailableOnTV { get; set; }
    }
}
