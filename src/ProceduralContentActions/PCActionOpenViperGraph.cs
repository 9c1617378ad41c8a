/*
 * An action that calls the native OpenViperGraph entry point. It uses localized display strings
 * from resources and the same fixed internal category as the other Max Creation Graph actions.
 */
using UiViewModels.Actions;
using ProceduralContentActions.Resources;

namespace ProceduralContentActions
{
    public class PCActionOpenViperGraph : CuiActionCommandAdapter
    {
        public override string ActionText
        {
            get { return Resource.MCGActionOpenGraph; }
        }

        public override string Category
        {
            get { return Resource.MaxCreationGraphCategory; }
        }

        public override void Execute(object parameter)
        {
            PCGraphEditorBridge.OpenViperGraph();
        }

        public override string InternalActionText
        {
            get { return "Open Max Creation Graph..."; }
        }

        public override string InternalCategory
        {
            get { return "Max Creation Graph"; }
        }
    }
}
