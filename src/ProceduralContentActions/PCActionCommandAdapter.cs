/*
 * A toolbar or menu action that toggles the Max Creation Graph editor. Execute shows or hides the
 * editor, and IsChecked reports whether it is currently visible. Display texts come from
 * resources, while the internal text and category are fixed strings.
 */
using UiViewModels.Actions;
using ProceduralContentActions.Resources;

namespace ProceduralContentActions
{
    public class PCActionCommandAdapter : CuiActionCommandAdapter
    {
        public override string ActionText
        {
            get { return Resource.MaxCreationGraphAction; }
        }

        public override string Category
        {
            get { return Resource.MaxCreationGraphCategory; }
        }

        public override void Execute(object parameter)
        {
            PCGraphEditorBridge.ToggleGraphVisibilityState();
        }

        public override bool IsChecked
        {
            get
            {
                // IsVisible returns false without creating the editor if no handle has been
                // obtained yet.
                return PCGraphEditorBridge.IsVisible();
            }
        }

        public override string InternalActionText
        {
            get { return "Max Creation Graph Editor..."; }
        }

        public override string InternalCategory
        {
            get { return "Max Creation Graph"; }
        }
    }
}
