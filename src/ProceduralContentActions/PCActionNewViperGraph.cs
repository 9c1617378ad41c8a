/*
 * An action that asks the native graph editor to start a new graph through NewViperGraph. It takes
 * its localized text and category from resources and uses the same fixed internal category as the
 * other graph actions.
 */
using UiViewModels.Actions;
using ProceduralContentActions.Resources;

namespace ProceduralContentActions
{
    public class PCActionNewViperGraph : CuiActionCommandAdapter
    {
        public override string ActionText
        {
            get { return Resource.MCGActionNewGraph; }
        }

        public override string Category
        {
            get { return Resource.MaxCreationGraphCategory; }
        }

        public override void Execute(object parameter)
        {
            PCGraphEditorBridge.NewViperGraph();
        }

        public override string InternalActionText
        {
            get { return "New Max Creation Graph"; }
        }

        public override string InternalCategory
        {
            get { return "Max Creation Graph"; }
        }
    }
}
