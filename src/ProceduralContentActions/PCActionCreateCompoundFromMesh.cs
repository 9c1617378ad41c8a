using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Autodesk.Max.MaxPlus;
using UiViewModels.Actions;
using Viper3dsMaxBridge;
using Viper3dsMaxBridge.ViperMaxOperators;
using Object = Autodesk.Max.MaxPlus.Object;
using Application = Autodesk.Max.MaxPlus.Application;
using Wrapper = Viper3dsMaxBridge.Wrapper;

namespace ProceduralContentActions
{
    /// <summary>
    /// Menu action that turns the single selected mesh into a user compound graph file, compiles it
    /// and shows it alone in a new blank graph tab.
    /// </summary>
    public class PCActionCreateCompoundFromMesh : CuiActionCommandAdapter
    {
        #region strings for creating graphs from meshes
        /// <summary>
        /// Graph template filled by String.Format: {0} tool guid, {1} graph version guid, {2}
        /// author, {3}, {6} and {9} compound name, {4} mesh JSON, {5} UV nodes, {7} output
        /// connection, {8} UV connections, {10} palette category. Any literal brace added here must
        /// be doubled. Node 14 passes the JSON from constant 6 to each JSONTo* node, which reads
        /// the key named by the Constant on its port 1. Data flows from 2 and 3 into CreateMesh 10,
        /// then SetSmoothingGroups 17, then SetMaterialIds 18. The key constants must match the
        /// keys GetJSONMeshString writes.
        /// </summary>
        private const string MCG_mesh_string =
        "<graph version=\"0.50\" uuid=\"{0}\">\n" +
            "\t<meta_info>\n" +
            "\t\t<graph_version guid = \"{1}\" number = \"1.0.0\"/>\n" +
            "        <identifier>{9}</identifier>\n" +
            "        <displayName>{9}</displayName>\n" +
            "\t\t<author>{2}</author>\n" +
            "\t\t<company></company>\n" +
            "\t\t<copyright></copyright>\n" +
            "\t\t<url></url>\n" +
            "\t\t<category>{10}</category>\n" +
            "\t\t<description>Automatically-generated compound for creating a {3} mesh</description>\n" +
            "\t</meta_info>\n" +
            "\t<nodes>\n" +
            "\t\t<node operator=\"Constant\" id=\"42\" value='&quot;smoothing_groups&quot;' position=\"1380:700\" size=\"140:93\"/>\n" +
            "\t\t<node operator=\"JSONToVector3Array\" id=\"2\" position=\"1580:320\" size=\"160:141\"/>\n" +
            "\t\t<node operator=\"JSONToInt32Array\" id=\"3\" position=\"1580:480\" size=\"160:141\"/>\n" +
            "\t\t<node operator=\"Constant\" id=\"6\" value='{4}' position=\"509:569\" size=\"580:93\"/>\n" +
            "\t\t<node operator=\"JSONToInt32Array\" id=\"5\" position=\"1580:820\" size=\"160:141\"/>\n" +
            "\t\t<node operator=\"Constant\" id=\"39\" value='&quot;material_ids&quot;' position=\"1380:840\" size=\"140:93\"/>\n" +
            "\t\t<node operator=\"JSONToInt32Array\" id=\"4\" position=\"1580:660\" size=\"160:141\"/>\n" +
            "\t\t<node operator=\"SetMaterialIds\" id=\"18\" position=\"2300:840\" size=\"140:141\"/>\n" +
            "\t\t<node operator=\"Pass-through: String\" id=\"14\" position=\"1160:600\" size=\"140:117\"/>\n" +
            "\t\t<node operator=\"SetSmoothingGroups\" id=\"17\" position=\"2040:680\" size=\"140:141\"/>\n" +
            "\t\t<node operator=\"Constant\" id=\"15\" value='&quot;vertices&quot;' position=\"1380:380\" size=\"140:93\"/>\n" +
            "\t\t<node operator=\"CreateMesh\" id=\"10\" position=\"1840:420\" size=\"140:141\"/>\n" +
            "\t\t<node operator=\"Constant\" id=\"26\" value='&quot;indices&quot;' position=\"1380:520\" size=\"140:93\"/>\n" +
            "\t\t<node operator=\"Output: compound\" id=\"0\" position=\"2520:880\" size=\"140:69\"/>\n" +
            "{5}\n" +
            "\t\t<node groupnode=\"{6}\" id=\"7\" position=\"500:540\" size=\"598:131\" bg_color=\"#ff646464\">\n" +
            "\t\t\t<nodes>6</nodes>\n" +
            "\t\t</node>\n" +
            "\t</nodes>\n" +
            "\t<connections>\n" +
            "\t\t<connection sourcenode=\"14\" sourceport=\"0\" destnode=\"2\" destport=\"0\"/>\n" +
            "\t\t<connection sourcenode=\"15\" sourceport=\"0\" destnode=\"2\" destport=\"1\"/>\n" +
            "\t\t<connection sourcenode=\"14\" sourceport=\"0\" destnode=\"3\" destport=\"0\"/>\n" +
            "\t\t<connection sourcenode=\"26\" sourceport=\"0\" destnode=\"3\" destport=\"1\"/>\n" +
            "\t\t<connection sourcenode=\"14\" sourceport=\"0\" destnode=\"5\" destport=\"0\"/>\n" +
            "\t\t<connection sourcenode=\"39\" sourceport=\"0\" destnode=\"5\" destport=\"1\"/>\n" +
            "\t\t<connection sourcenode=\"14\" sourceport=\"0\" destnode=\"4\" destport=\"0\"/>\n" +
            "\t\t<connection sourcenode=\"42\" sourceport=\"0\" destnode=\"4\" destport=\"1\"/>\n" +
            "\t\t<connection sourcenode=\"17\" sourceport=\"0\" destnode=\"18\" destport=\"0\"/>\n" +
            "\t\t<connection sourcenode=\"5\" sourceport=\"0\" destnode=\"18\" destport=\"1\"/>\n" +
            "\t\t<connection sourcenode=\"6\" sourceport=\"0\" destnode=\"14\" destport=\"0\"/>\n" +
            "\t\t<connection sourcenode=\"10\" sourceport=\"0\" destnode=\"17\" destport=\"0\"/>\n" +
            "\t\t<connection sourcenode=\"4\" sourceport=\"0\" destnode=\"17\" destport=\"1\"/>\n" +
            "\t\t<connection sourcenode=\"2\" sourceport=\"0\" destnode=\"10\" destport=\"0\"/>\n" +
            "\t\t<connection sourcenode=\"3\" sourceport=\"0\" destnode=\"10\" destport=\"1\"/>\n" +
            "{7}\n" +
            "{8}\n" +
            "\t</connections>\n" +
        "</graph>\n";

        /// <summary>
        /// Inserted at {5} only when UVs are encoded. Ids 1, 8 and 9 are not used by the main
        /// template and must stay distinct from it. Node 9 reads the "UVs" key.
        /// </summary>
        private const string MCG_UV_nodes_string =
            "\t\t<node operator=\"Constant\" id=\"1\" value='&quot;UVs&quot;' position=\"1380:1020\" size=\"140:91\" />\n" +
            "\t\t<node operator=\"SetUVMapChannel\" id=\"8\" position=\"2460:1040\" size=\"140:133\" />\n" +
            "\t\t<node operator=\"JSONToVector3Array\" id=\"9\" position=\"1580:1020\" size=\"140:133\" />";

        /// <summary>
        /// Goes into {8}: SetUVMapChannel 8 takes the UV array on port 1 and feeds the Output node
        /// 0.
        /// </summary>
        private const string MCG_UV_connections_string =
            "\t\t<connection sourcenode=\"8\" sourceport=\"0\" destnode=\"0\" destport=\"0\" />\n" +
            "\t\t<connection sourcenode=\"9\" sourceport=\"0\" destnode=\"8\" destport=\"1\" />\n" +
            "\t\t<connection sourcenode=\"14\" sourceport=\"0\" destnode=\"9\" destport=\"0\" />\n" +
            "\t\t<connection sourcenode=\"1\" sourceport=\"0\" destnode=\"9\" destport=\"1\" />";

        /// <summary>
        /// Exactly one of these two strings goes into {7}, so Output node 0 gets a single input.
        /// Without UVs it comes straight from SetMaterialIds 18; with UVs it goes through node 8.
        /// </summary>
        private const string MCG_no_UV_output_connection_string =
            "\t\t<connection sourcenode=\"18\" sourceport=\"0\" destnode=\"0\" destport=\"0\" />";

        private const string MCG_UV_output_connection_string =
            "\t\t<connection sourcenode=\"18\" sourceport=\"0\" destnode=\"8\" destport=\"0\" />";

        #endregion

        public override string ActionText
        {
            get
            {
                return ProceduralContentActions.Resources.Resource.MCGActionCreateCompoundFromMesh;
            }
        }

        public override string Category
        {
            get { return ProceduralContentActions.Resources.Resource.MaxCreationGraphCategory; }
        }

        /// <summary>
        /// Determine if the context's selection list allows this operation.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool CanExecute(object parameter)
        {
            // Only execute if there is only one node selected
            if ( SelectionManager.GetCount() != 1 )
            {
                return false;
            }
            // Same test as GenerateMeshGraphCompoundForSelection, so the entry is enabled only
            // when Execute would get past its own checks.
            return NodeOps.CanGetMeshFromNode(SelectionManager.GetNode(0));
        }


        /// <summary>
        /// Get the filename for a user compound with the specified name.
        /// </summary>
        /// <param name="compoundName">The name of the compound.</param>
        /// <returns>The filename where that compound (or user compound) would exist.  
        /// Don't assume that the file actually exists.</returns>
        public static string GetUserCompoundFilename(string compoundName)
        {
            // The name is used as given. Callers pass the already scrubbed name so that the
            // existence checks and the write in GenerateMeshGraphCompound refer to the same file.
            return Path.Combine(Wrapper.GetUserCompoundsDirectory(), compoundName + Wrapper.GetCompoundFileExt());
        }

        /// <summary>
        /// Tries to return the first Object that is in the world state of the specified node.
        /// If the node doesn't have a valid world state, this will return null.
        /// </summary>
        /// <param name="node">A node that might be pointing to a mesh.</param>
        /// <returns>The object from the node's world state or null if there isn't one.</returns>
        public static Object GetObjectFromNode(INode node)
        {
            // Evaluated at the current animation time, so an animated mesh is captured as it
            // stands at that frame.
            ObjectState objstate = node.EvalWorldState(Core.GetCurrentTime());
            if(objstate == null || !objstate._IsValidWrapper())
            {
                return null;
            }

            return objstate.Getobj();
        }

        /// <summary>
        /// From a node with a mesh, extract it's data and return its JSON serialization, without the outer quotes.
        /// The result will also omit the closing ']' and everything after the vertex indices.
        /// If this fails, it returns an empty string.
        /// </summary>
        public static string GetJSONMeshString(INode node, bool encodeUVs)
        {
            string ret = "";
            Object obj = GetObjectFromNode(node);
            if (obj == null || !obj._IsValidWrapper())
            {
                return ret;
            }
            // AsTriObject may hand back a new object rather than obj. The finally below deletes it
            // only in that case, so the node's own object is never deleted.
            TriObject tobj = obj.AsTriObject();
            if (tobj == null || !tobj._IsValidWrapper())
            {
                return ret;
            }

            try
            {
                Mesh mesh = tobj.GetMesh();
                if (mesh == null || !mesh._IsValidWrapper())
                {
                    // Returning here still runs the finally, so a converted copy is released on
                    // every path.
                    return "";
                }
                // The UV key is written only when the mesh has texture faces; otherwise the
                // request is dropped.
                encodeUVs = encodeUVs && mesh.HasTVFaces();
                ret = GetJSONMeshString(mesh, encodeUVs);
            }
            finally
            {
                if (!tobj._IsSamePtr(obj))
                {
                    tobj.DeleteMe();
                }
            }

            return ret;
        }

        /// <summary>
        /// From a mesh, serialize its data into JSON format and return the serialization, without the outer quotes.
        /// The result will also omit the closing ']' and everything after the vertex indices.
        /// </summary>
        public static string GetJSONMeshString(Mesh mesh, bool encodeUVs)
        {
            if (mesh == null || !mesh._IsValidWrapper())
            {
                return "";
            }

            int nverts = mesh.NumVertices;
            int nfaces = mesh.NumFaces;
            // This is only an initial capacity, and the builder grows past it. For example, two
            // faces reserve 320 characters.
            StringBuilder sb = new StringBuilder(60 * nfaces + 200); // Reserve space for 20 digit numbers in verts and faces

            // The text opens and closes with an escaped quote so Constant node 6 holds a string.
            // It sits inside a single-quoted XML attribute, hence &quot; rather than literal
            // quotes.
            sb.Append("&quot;&quot;vertices&quot;:[");
            for (int i = 0; i < nverts; i++)
            {
                if (i != 0)
                {
                    sb.Append(",");
                }
                Point3 pt = mesh.GetVertex(i);
                // Invariant culture keeps '.' as the decimal separator whatever the user's locale,
                // so 2 is always written as 2.000000.
                string vert = String.Format(CultureInfo.InvariantCulture, "{{x:{0:F6},y:{1:F6},z:{2:F6} }}", pt.X, pt.Y, pt.Z);
                sb.Append(vert);
            }
            sb.Append("],");
            sb.Append("&quot;indices&quot;:[");
            for (int i = 0; i < nfaces; i++)
            {
                if (i != 0)
                {
                    sb.Append(",");
                }
                Face f = mesh.GetFace(i);
                // Three indices per triangle, so this array has 3 × nfaces entries. A quad split
                // into (0,1,2) and (0,2,3) gives 0,1,2,0,2,3.
                string indices = String.Format("{0},{1},{2}", f.GetVert(0), f.GetVert(1), f.GetVert(2));
                sb.Append(indices);
            }
            sb.Append("],");
            sb.Append("&quot;smoothing_groups&quot;:[");
            for (int i = 0; i < nfaces; i++)
            {
                if (i != 0)
                {
                    sb.Append(",");
                }
                // One entry per face, in face order, lining up with the index triplets.
                string smooth = String.Format("{0}", mesh.GetFaceSmoothGroup(i));
                sb.Append(smooth);
            }
            sb.Append("],");
            sb.Append("&quot;material_ids&quot;:[");
            for (int i = 0; i < nfaces; i++)
            {
                if (i != 0)
                {
                    sb.Append(",");
                }
                string matid = String.Format("{0}", mesh.GetFaceMatID(i));
                sb.Append(matid);
            }
            sb.Append("]");
            if (encodeUVs)
            {
                sb.Append(",&quot;UVs&quot;:[");
                // UVs are written per face corner in A, B, C order, not per vertex. That gives 3 ×
                // nfaces entries, and a texture vertex shared by several faces is repeated.
                for (int i = 0; i < nfaces; i++)
                {
                    TVFace face = mesh.GetTVFace(i);
                    for (int j = 0; j < 3; j++)
                    {
                        // Only the very first corner of the whole array skips the comma.
                        if (i != 0 || j != 0)
                        {
                            sb.Append(",");
                        }
                        uint index = 0;
                        switch (j)
                        {
                            default:
                            case 0:
                                index = face.A;
                                break;
                            case 1:
                                index = face.B;
                                break;
                            case 2:
                                index = face.C;
                                break;
                        }
                        Point3 UV = mesh.GetTVert((int)index);
                        string UVText = String.Format(CultureInfo.InvariantCulture, "{{x:{0:F6},y:{1:F6},z:{2:F6} }}", UV.X, UV.Y, UV.Z);
                        sb.Append(UVText);
                    }
                }
                sb.Append("]");
            }
            // Closes the string opened by the first &quot; above.
            sb.Append("&quot;");
            return sb.ToString();
        }

        /// <summary>
        /// Determine if there's already a user compound file for this name.
        /// If so, return the uuid stored in it.  Otherwise, make a new toolGuid and return that.
        /// </summary>
        /// <param name="compoundName">The name of the compound being created.</param>
        private static Guid GetGuidForCompound(string compoundName)
        {
            // This fresh guid is kept when there is no file, the file has no uuid attribute, or
            // the text after it does not parse.
            Guid ret = Guid.NewGuid();
            // Check the filename for a guid already used by a graph with this name
            string filename = GetUserCompoundFilename(compoundName);
            try
            {
                if (File.Exists(filename))
                {
                    string text = File.ReadAllText(filename);
                    if (!String.IsNullOrEmpty(text))
                    {
                        string guidstart = "uuid=\"";
                        // In a file written from MCG_mesh_string, the first uuid attribute is the
                        // graph element's, which holds the tool guid.
                        int pos = text.IndexOf(guidstart);
                        if (pos >= 0)
                        {
                            // Only the length of this pattern is used: 36 characters, the "D"
                            // format that GenerateMeshGraphCompound writes.
                            string guidtext = "????????-????-????-????-????????????";
                            int guidlen = guidtext.Length;
                            // A file too short for this, or holding no valid guid, throws; the
                            // catch then keeps the fresh guid.
                            ret = Guid.Parse(text.Substring(pos + guidstart.Length, guidlen));
                        }
                    }
                }
            }
            catch(Exception)
            {
                // Ignore the error, and if possible attempt to replace the operator anyway.
            }
            return ret;
        }

        /// <summary>
        /// Create a graph from a selected mesh and write it to disk.
        /// </summary>
        /// <param name="addUV">Generate any UVs that the mesh contains, even though this needs a different operator.</param>
        public static bool GenerateMeshGraphCompoundForSelection(bool addUV = true, string compoundName = null)
        {
            // Only execute if there is only one node selected
            if (SelectionManager.GetCount() != 1)
            {
                return false;
            }

            INode selnode = SelectionManager.GetNode(0);

            if (!NodeOps.CanGetMeshFromNode(selnode))
            {
                return false;
            }
            return GenerateMeshGraphCompoundForNode(selnode, addUV, compoundName);
        }

        /// <summary>
        /// Create a graph from the specified node and write it to disk.
        /// The current user's name will be used as the author, and if no name is supplied, the node's name will be
        /// used for the compound.  If the name requires scrubbing to be alphanumerical, it will.
        /// If this mesh requires UVs, they will be extracted and set as well.  This will silently fail if the mesh
        /// lacks UV channel 0.
        /// </summary>
        /// <param name="node">Either a mesh by itself or a node that points to a mesh.</param>
        /// <param name="addUV">Generate any UVs that the mesh contains, even though this needs a different operator.</param>
        public static bool GenerateMeshGraphCompoundForNode(INode node, bool addUV = true, string compoundName = null)
        {
            if (null == node)
            {
                return false;
            }

            if (String.IsNullOrEmpty(compoundName))
            {
                compoundName = node.Name;
            }

            // Scrubbed before the existence check so the check tests the same name the file is
            // written under.
            compoundName = NewMeshCompoundDialog.AlphaNumericalizeName(compoundName);

            // Make sure there isn't already an operator in this filename
            if (File.Exists(GetUserCompoundFilename(compoundName)))
            {
                // An existing compound is never overwritten from here. The caller gets false and
                // the file is left unchanged.
                return false;
            }

            // The file was just found absent, so GetGuidForCompound finds none and gives a new
            // guid on this path.
            return GenerateMeshGraphCompound(node, Environment.UserName, compoundName, GetGuidForCompound(compoundName), addUV);
        }

        /// <summary>
        /// Create a graph from the specified node and write it to disk.
        /// This will generate a new graph version id each time it is called.
        /// If this mesh requires UVs, they will be extracted and set as well.  This will silently fail if the mesh
        /// lacks UV channel 0.
        /// </summary>
        /// <param name="node">Either a mesh by itself or a node that points to a mesh.</param>
        /// <param name="authorName">The user name that will be embedded into the graph as the author.</param>
        /// <param name="compoundName">The name to use for the graph and graph node.</param>
        /// <param name="toolGuid">The toolGuid for the graph.  This identifies the graph as belonging to a series of
        /// graphs, that will be checked against installed tools to determine if this graph is newer than the one
        /// already installed.</param>
        /// <param name="addUV">True iff we should add texture UV coordinates to the mesh if it has them.</param>
        public static bool GenerateMeshGraphCompound(INode node, string authorName, string compoundName, Guid toolGuid, bool addUV)
        {
            bool ret = true;

            // Generate a new graphVersionGuid
            Guid graphVersionGuid = Guid.NewGuid();
            // "D" gives 36 characters with hyphens, the length GetGuidForCompound reads back when
            // this name is generated again.
            string toolGuidText = toolGuid.ToString("D");
            string graphVersionText = graphVersionGuid.ToString("D");

            string UVNodes;
            string UVConnections;
            string outputConnection;

            // Get the JSON text string to embed into the graph
            Object obj = GetObjectFromNode(node);
            if (obj == null || !obj._IsValidWrapper())
            {
                // These early failures return before anything is written to disk.
                return false;
            }

            TriObject tobj = obj.AsTriObject();
            if (tobj == null || !tobj._IsValidWrapper())
            {
                return false;
            }
            string JSONMeshString;

            try
            {
                Mesh mesh = tobj.GetMesh();
                if (mesh == null || !mesh._IsValidWrapper())
                {
                    return false;
                }
                // Same rule as the node overload. With no texture faces, both the UV nodes and the
                // UV key are left out, even when addUV was asked for.
                addUV = addUV && mesh.HasTVFaces();
                JSONMeshString = GetJSONMeshString(mesh, addUV);
            }
            finally
            {
                if (!tobj._IsSamePtr(obj))
                {
                    tobj.DeleteMe();
                }
            }

            // Generate the UV nodes
            if (addUV)
            {
                // The three strings must be chosen together, because the UV output connection
                // targets node 8, which exists only when the UV nodes are included.
                UVNodes = MCG_UV_nodes_string;
                UVConnections = MCG_UV_connections_string;
                outputConnection = MCG_UV_output_connection_string;
            }
            else
            {
                UVNodes = "";
                UVConnections = "";
                outputConnection = MCG_no_UV_output_connection_string;
            }

            // Generate the XML text to store as a graph
            string xmlText = String.Format(MCG_mesh_string, toolGuidText, graphVersionText,
                authorName, compoundName, JSONMeshString, UVNodes, compoundName, outputConnection, UVConnections, compoundName,
                Wrapper.GetGeometryPrimitiveCategory());

            string filename = GetUserCompoundFilename(compoundName);

            // Read before writing, because WriteAllText creates the file and a check made
            // afterwards would always be true.
            bool fileAlreadyExists = File.Exists(filename);
            try
            {
                // The file stays on disk even if compilation below fails.
                File.WriteAllText(filename, xmlText);
                StringBuilder sb = new StringBuilder();
                // A false result from the compiler, or any exception from writing or compiling,
                // becomes the return value. Operators are reloaded only on success.
                ret = Wrapper.Compile(filename, true, sb, false, false);
                if (ret)
                {
                    PCGraphEditorBridge.ReloadAllOperators();
                    // if a file already exists, update all the tabs, otherwise, no need to.  The
                    // tab will show up when we add the newly compiled node to the current tab.
                    if (fileAlreadyExists)
                    {
                        PCGraphEditorBridge.UpdateAllTabs(compoundName);
                    }
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            return ret;
        }


        /// <summary>
        /// If the selected node wraps a Mesh, this will create a user compound graph to encapsulate that mesh
        /// and then clears the current tab and loads the new compound node into it.
        /// </summary>
        /// <param name="parameter">Not used.</param>
        public override void Execute(object parameter)
        {
            // Only execute if we're in max. And if there is only one node selected
            if (SelectionManager.GetCount() != 1)
            {
                return;
            }

            INode selnode = SelectionManager.GetNode(0);

            if (!NodeOps.CanGetMeshFromNode(selnode))
            {
                return;
            }

            DialogResult res = DialogResult.OK;
            string compoundText = selnode.Name;
            bool addUV = true;
            bool cancel = false;

            // In quiet mode no dialog is shown, and addUV stays true.
            if(!Application.GetQuietMode())
            {
                // Ask if the developer wants to change the name of things
                NewMeshCompoundDialog dlg = new NewMeshCompoundDialog();
                dlg.CompoundName = compoundText;
                res = dlg.ShowDialog();
                compoundText = dlg.CompoundName;
                addUV = dlg.UseUV;
                // Any dialog result other than OK cancels.
                cancel = res != DialogResult.OK;
            }
            else
            {
                // Scrubbed here because no dialog does it, and GenerateMeshGraphCompound writes
                // under exactly this name.
                compoundText = NewMeshCompoundDialog.AlphaNumericalizeName(compoundText);
                // In quiet mode, check that there isn't already an operator in this filename
                cancel = File.Exists(GetUserCompoundFilename(compoundText));
            }

            if (!cancel)
            {
                Cursor oldCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                // GenerateMeshGraphCompound is called directly rather than through the ForNode
                // overload, so the name is neither scrubbed again nor rechecked for an existing
                // file.
                Guid toolGuid = GetGuidForCompound(compoundText);
                string authorName = Environment.UserName;
                GenerateMeshGraphCompound(selnode, authorName, compoundText, toolGuid, addUV);

                ShowCompoundInNewGraph(compoundText);

                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// After compiling and saving a compound graph, show that in a new blank graph by itself.
        /// </summary>
        public void ShowCompoundInNewGraph(string identifier)
        {
            // The blank tab is made current first so the compound node lands alone in it.
            PCGraphEditorBridge.MakeBlankTabCurrent();
            PCGraphEditorBridge.AddNodeToCurrentTab(identifier);
        }

        /// <summary>
        /// The internal name of this action.  This will be used for settings in the .ini file.
        /// </summary>
        public override string InternalActionText
        {
            // This text keys the .ini settings, and the tests invoke the action by it.
            get { return "Create Compound from Mesh..."; }
        }

        /// <summary>
        /// The internal category of this action.  This will be used for settings in the .ini file.
        /// This category has nothing to do with where the resulting node resides in the node palette.
        /// Use "Viper3dsMaxBridge.Wrapper.GetGeometryPrimitiveCategory()" to get to that category.
        /// </summary>
        public override string InternalCategory
        {
            get { return "Max Creation Graph"; }
        }
    }
}
