using System;

namespace AppFrameWork
{
    /// <summary>
    /// Enum to defines framework style
    /// </summary>
    public enum FrameworkStyle
    {
        /// <summary>
        /// DockStyle is explicitly 0, so it is the default style.
        /// </summary>
        DockStyle = 0,
        FormStyle
    }
}
