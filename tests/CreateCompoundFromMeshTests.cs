/*
 * Tests the action that turns the selected mesh into a compound, both through the example host and
 * by calling the generator directly. The compounds land in the tests' own folder, so the tests
 * assert on files written there. Runs through the host check the printed editor calls and the
 * action's final line. Direct calls check the return value and the written graph.
 */
using System;
using System.IO;
using Autodesk.Max.MaxPlus;
using Xunit;

namespace ProceduralContentActions.Tests
{
    public class CreateCompoundFromMeshTests
    {
        private const string Action = "Create Compound from Mesh...";

        [Fact]
        public void CreatesCompilesAndShowsTheCompoundOfTheSelectedMesh()
        {
            // This is a quad with four texture vertices, smoothing group 3 and two material lines
            // before its single four-corner face.
            string obj = Host.WriteObj("quad.obj", "v 0 0 0", "v 2 0 0", "v 2 1 0", "v 0 1 0",
                "vt 0.25 0.5", "vt 0.75 0.5", "vt 0.75 1", "vt 0.25 1", "s 3", "usemtl stone", "usemtl wood", "f 1/1 2/2 3/3 4/4");
            // With --quiet, a new compound is still compiled, and the editor still reloads its
            // operators, opens a blank tab and adds the compound's node by its name, here quad.
            Assert.Equal(new[]
            {
                "MaxCreationGraphEditor: ReloadOperators",
                "MaxCreationGraphEditor: MakeBlankTabCurrent",
                "MaxCreationGraphEditor: AddNodeToCurrentTab quad",
                Action + ": done, IsChecked False",
            }, Host.Run("--quiet", "--select", obj, Action));
            string compound = File.ReadAllText(Path.Combine(Host.Compounds, "quad.maxcompound"));
            Assert.Contains("<identifier>quad</identifier>", compound);
            // The quad face 0,1,2,3 is split into triangles 0,1,2 and 0,2,3. That gives six
            // indices, two smoothing groups of 3, two material ids of 1, and six UVs taken per
            // triangle corner (texture vertices 1,2,3 then 1,3,4). Coordinates are written with
            // six decimals.
            Assert.Contains("&quot;vertices&quot;:[{x:0.000000,y:0.000000,z:0.000000 },{x:2.000000,y:0.000000,z:0.000000 }," +
                "{x:2.000000,y:1.000000,z:0.000000 },{x:0.000000,y:1.000000,z:0.000000 }],&quot;indices&quot;:[0,1,2,0,2,3]," +
                "&quot;smoothing_groups&quot;:[3,3],&quot;material_ids&quot;:[1,1],&quot;UVs&quot;:[{x:0.250000,y:0.500000,z:0.000000 }," +
                "{x:0.750000,y:0.500000,z:0.000000 },{x:0.750000,y:1.000000,z:0.000000 },{x:0.250000,y:0.500000,z:0.000000 }," +
                "{x:0.750000,y:1.000000,z:0.000000 },{x:0.250000,y:1.000000,z:0.000000 }]&quot;", compound);
            Assert.Contains("<node operator=\"SetUVMapChannel\" id=\"8\"", compound);
            // When UVs exist, node 18 feeds the SetUVMapChannel node, id 8. The test without UVs
            // expects node 18 to feed node 0 instead.
            Assert.Contains("<connection sourcenode=\"18\" sourceport=\"0\" destnode=\"8\" destport=\"0\" />", compound);

            // In quiet mode an existing compound is kept and nothing is shown.
            Assert.Equal(new[] { Action + ": done, IsChecked False" }, Host.Run("--quiet", "--select", obj, Action));
            // The second run must leave the file byte for byte as the first run wrote it.
            Assert.Equal(compound, File.ReadAllText(Path.Combine(Host.Compounds, "quad.maxcompound")));
        }

        [Fact]
        public void RunsOnlyWithOneNodeSelected()
        {
            string obj = Host.WriteObj("triangle.obj", "v 0 0 0", "v 1 0 0", "v 0 1 0", "f 1 2 3");
            // With no selection, and with the same file selected twice, the action must refuse to
            // run and print only that line.
            Assert.Equal(new[] { Action + ": cannot run now" }, Host.Run("--quiet", Action));
            Assert.Equal(new[] { Action + ": cannot run now" }, Host.Run("--quiet", "--select", obj, "--select", obj, Action));
        }

        [Fact]
        public void ForNodeTakesTheNodesNameAndKeepsAnExistingCompound()
        {
            // The space in the node name becomes an underscore in both the file name and the
            // identifier.
            INode node = Host.MeshNode("my node");
            string file = Path.Combine(Host.Compounds, "my_node.maxcompound");
            Assert.True(PCActionCreateCompoundFromMesh.GenerateMeshGraphCompoundForNode(node));
            string compound = File.ReadAllText(file);
            Assert.Contains("<identifier>my_node</identifier>", compound);
            // A second call finds the compound already there, returns false and does not rewrite
            // the file.
            Assert.False(PCActionCreateCompoundFromMesh.GenerateMeshGraphCompoundForNode(node));
            Assert.Equal(compound, File.ReadAllText(file));
        }

        [Fact]
        public void MeshWithoutTextureFacesGetsNoUVNodes()
        {
            // The host's mesh node has one face and no texture faces, so no text containing "UV"
            // may appear anywhere in the compound.
            Assert.True(PCActionCreateCompoundFromMesh.GenerateMeshGraphCompoundForNode(Host.MeshNode("plain"), true));
            string compound = File.ReadAllText(Path.Combine(Host.Compounds, "plain.maxcompound"));
            Assert.DoesNotContain("UV", compound);
            Assert.Contains("<connection sourcenode=\"18\" sourceport=\"0\" destnode=\"0\" destport=\"0\" />", compound);
        }

        [Fact]
        public void FailsWithoutAMeshOrWhenTheGraphDoesNotCompile()
        {
            // A node whose object holds no mesh must yield false and leave no compound file
            // behind.
            Assert.False(PCActionCreateCompoundFromMesh.GenerateMeshGraphCompound(
                new INode("empty", new Autodesk.Max.MaxPlus.Object()), "author", "empty", Guid.NewGuid(), true));
            Assert.False(File.Exists(Path.Combine(Host.Compounds, "empty.maxcompound")));
            // An identifier containing '<' is expected to make generation report failure.
            Assert.False(PCActionCreateCompoundFromMesh.GenerateMeshGraphCompound(
                Host.MeshNode("broken"), "author", "a<b", Guid.NewGuid(), true));
        }
    }
}
