// Stand-in for the Infragistics controls: the shared appearance settings and enums of the
// Infragistics.Win namespace that the project sets. WinForms draws what they say.
using System.Drawing;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }

    public enum HAlign { Default, Left, Center, Right }

    public enum UIElementBorderStyle { Default, None, Solid, Raised }

    public class FontData
    {
        public DefaultableBoolean Bold { get; set; }
    }

    public class Appearance
    {
        private readonly FontData fontData = new FontData();

        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
        public HAlign TextHAlign { get; set; }
        public FontData FontData { get { return fontData; } }
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>Raised for a typed text that is not in the list; RetainFocus keeps the focus.</summary>
    public class ValidationErrorEventArgs : System.EventArgs
    {
        public bool RetainFocus { get; set; }
    }
}
