using System;

namespace PixelEngine
{
    /// <summary>
    /// One way out of a dialog: the input name that triggers it, the button text, and what it does.
    /// </summary>
    public class DialogInput
    {
        public string ButtonName { get; set; }
        public string Text { get; set; }
        public Action Action { get; set; }
        public bool CloseOnInput { get; set; }

        /// <summary>
        /// Fires on the input's release rather than its click.
        /// </summary>
        public bool WaitForRelease { get; set; }
    }
}
