/*
 * Drives the new-compound dialog without a user. It sets names, reads the OK button and warning
 * label by control name, and clicks OK once the dialog is shown.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ProceduralContentActions.Tests
{
    public class NewMeshCompoundDialogTests
    {
        [Fact]
        public void ChecksTheNameAndMakesItAlphanumericalOnOK()
        {
            // The name is checked against the compounds of the tests' own folder.
            Directory.CreateDirectory(Host.Compounds);
            using (NewMeshCompoundDialog dialog = new NewMeshCompoundDialog())
            {
                // Controls are found by their names, so renaming them in the dialog breaks this
                // test.
                Control ok = dialog.Controls["buttonOK"], warning = dialog.Controls["labelEmptyText"];
                dialog.CompoundName = "x";
                dialog.CompoundName = "";
                Assert.False(ok.Enabled);
                Assert.Equal("The node must have a name.", warning.Text);
                // CreateMesh is in the bridge's operator table, so it is rejected like an existing
                // compound.
                dialog.CompoundName = "CreateMesh";
                Assert.False(ok.Enabled);
                Assert.Equal("An operator by that name already exists.  If you want to rename the file, use Rename Operator from the file menu.", warning.Text);
                dialog.CompoundName = "my box";
                Assert.True(ok.Enabled);
                // Clicking OK from the Shown handler makes ShowDialog return without anyone
                // pressing a button.
                dialog.Shown += (sender, e) => ((Button)ok).PerformClick();
                Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                // On OK the space in "my box" becomes an underscore.
                Assert.Equal("my_box", dialog.CompoundName);
            }
        }
    }
}
