/*
 * Checks the editor-facing actions run through the example host, and the bridge's LoadGraph called
 * in process. Each host run prints the editor calls an action made, followed by the action's
 * result line.
 */
using System.Linq;
using Xunit;

namespace ProceduralContentActions.Tests
{
    public class EditorActionTests
    {
        [Fact]
        public void EditorActionShowsThenHidesTheEditor()
        {
            // The command adapter's display text differs from the editor action's name used below.
            Assert.Equal("Max Creation Graph Action", new PCActionCommandAdapter().ActionText);
            // Running the editor action twice toggles it, and IsChecked reports the editor's
            // visibility after each run. Other output lines are filtered out before comparing.
            string[] output = Host.Run("Max Creation Graph Editor...", "Max Creation Graph Editor...");
            Assert.Equal(new[]
            {
                "MaxCreationGraphEditor: ShowGraphEditor",
                "Max Creation Graph Editor...: done, IsChecked True",
                "MaxCreationGraphEditor: HideGraphEditor",
                "Max Creation Graph Editor...: done, IsChecked False",
            }, output.Where(line => line.Contains("Hide") || line.Contains("Show") || line.Contains("IsChecked")));
        }

        [Fact]
        public void GraphActionsReachTheEditor()
        {
            // Each graph action must reach the editor with exactly one matching call.
            Assert.Equal(new[]
            {
                "MaxCreationGraphEditor: NewViperGraph",
                "New Max Creation Graph: done, IsChecked False",
                "MaxCreationGraphEditor: OpenViperGraph",
                "Open Max Creation Graph...: done, IsChecked False",
                "MaxCreationGraphEditor: InstallViperPackage",
                "Install Max Creation Graph (.mcg) Package...: done, IsChecked False",
            }, Host.Run("New Max Creation Graph", "Open Max Creation Graph...", "Install Max Creation Graph (.mcg) Package..."));
        }

        [Fact]
        public void LoadGraphShowsTheEditorAndHandsItTheFile()
        {
            // Hiding first means the visibility check can only pass if LoadGraph showed the editor
            // itself.
            PCGraphEditorBridge.Hide();
            // The editor prints natively, so its output is captured at the descriptor level. The
            // path is passed through unchanged, spaces included.
            string output = Host.NativeOutput(() => PCGraphEditorBridge.LoadGraph("/graphs/my graph.maxcompound"));
            Assert.True(PCGraphEditorBridge.IsVisible());
            Assert.Contains("MaxCreationGraphEditor: LoadViperGraph /graphs/my graph.maxcompound\n", output);
        }
    }
}
