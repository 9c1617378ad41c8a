// Stand-in for 3ds Max's MaxCustomControls assembly: the base of its dialogs.
using System.Windows.Forms;

namespace MaxCustomControls
{
    public class MaxForm : Form
    {
    }
}
