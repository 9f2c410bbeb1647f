/*
 * Abstract selectable option: name, label and description text, an arbitrary Data payload, a
 * Callback that receives the option, and a DontNavigateBack flag.
 */
using System;
namespace Microsoft.Xbox.Samples.Video.Models
{
    public abstract class OptionModel : CoreModel
    {
        public abstract String Name { get; set; }

        public abstract String Label { get; set; }

        public abstract String Description { get; set; }

        public abstract Object Data { get; set; }

        public abstract Action<OptionModel> Callback { get; set; }

        public abstract Boolean DontNavigateBack { get; set; }
    }
}
