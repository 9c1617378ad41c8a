// Stand-in for the node operations of 3ds Max's Viper3dsMaxBridge assembly.
using Autodesk.Max.MaxPlus;

namespace Viper3dsMaxBridge.ViperMaxOperators
{
    public static class NodeOps
    {
        public static bool CanGetMeshFromNode(INode node)
        {
            TriObject triObject = node.EvalWorldState(Core.GetCurrentTime()).Getobj()?.AsTriObject();
            return triObject != null && triObject.GetMesh() != null;
        }
    }
}
