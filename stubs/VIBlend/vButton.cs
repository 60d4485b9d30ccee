// Stand-in for the VIBlend WinForms controls library (not served): the button and theme enum the
// designers use. It is a plain WinForms Button; the VIBlend look (animations, rounded corners,
// themes) is only kept as properties.
using System.Windows.Forms;

namespace VIBlend.Utilities
{
    public enum VIBLEND_THEME
    {
        DESERT,
        ORANGE = 18
    }
}

namespace VIBlend.WinForms.Controls
{
    public class vButton : Button
    {
        public bool AllowAnimations { get; set; }
        public byte RoundedCornersMask { get; set; }
        public int RoundedCornersRadius { get; set; }
        public VIBlend.Utilities.VIBLEND_THEME VIBlendTheme { get; set; }
    }
}
