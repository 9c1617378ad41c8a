/*
 * An action that calls the native InstallViperPackage entry point. Its display text and category
 * come from resources, and its fixed internal category is shared with the other graph actions.
 */
using UiViewModels.Actions;
using ProceduralContentActions.Resources;

namespace ProceduralContentActions
{
    public class PCActionInstallViperTool : CuiActionCommandAdapter
    {
        public override string ActionText
        {
            get { return Resource.MCGActionInstallPackage; }
        }

        public override string Category
        {
            get { return Resource.MaxCreationGraphCategory; }
        }

        public override void Execute(object parameter)
        {
            PCGraphEditorBridge.InstallViperPackage();
        }

        public override string InternalActionText
        {
            get { return "Install Max Creation Graph (.mcg) Package..."; }
        }

        public override string InternalCategory
        {
            get { return "Max Creation Graph"; }
        }
    }
}
