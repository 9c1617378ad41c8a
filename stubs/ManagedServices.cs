// Stand-in for 3ds Max's ManagedServices assembly: the colours of one (dark) UI theme.
using System.Drawing;

namespace ManagedServices
{
    public class CuiUpdater
    {
        private static readonly CuiUpdater instance = new CuiUpdater();

        public static CuiUpdater GetInstance()
        {
            return instance;
        }

        // 3ds Max picks a variant of the shade with the flag; this theme has one shade.
        public Color GetButtonDarkShadow(bool variant)
        {
            return Color.FromArgb(45, 45, 45);
        }

        public Color GetTextColor()
        {
            return Color.FromArgb(220, 220, 220);
        }
    }
}
