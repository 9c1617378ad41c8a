// Example host: does 3ds Max's part for ProceduralContentActions.dll. It loads the assembly, creates its actions,
// puts the meshes of OBJ files into the scene's selection and runs the actions that are named, as 3ds Max runs
// an action that the user picks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Max.MaxPlus;
using UiViewModels.Actions;

namespace MaxHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // Creates one instance of each public, non-abstract type in ProceduralContentActions
            // that derives from CuiActionCommandAdapter, using its parameterless constructor; a
            // type without one makes Activator.CreateInstance throw and ends the run.
            List<CuiActionCommandAdapter> actions = Assembly.Load("ProceduralContentActions").GetTypes()
                .Where(type => type.IsPublic && !type.IsAbstract && typeof(CuiActionCommandAdapter).IsAssignableFrom(type))
                .Select(type => (CuiActionCommandAdapter)Activator.CreateInstance(type))
                .ToList();
            List<string> names = new List<string>();
            // Arguments are read in order, so each --select adds its file's node to the selection
            // before any action runs; a --select given as the last argument has no file after it
            // and is taken as an action name.
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--quiet")
                {
                    Application.SetQuietMode(true);
                }
                else if (args[i] == "--select" && i + 1 < args.Length)
                {
                    // ++i consumes the following argument as the OBJ path, so that argument is not
                    // read again as a name.
                    SelectionManager.SelectNode(ReadObj(args[++i]));
                }
                else
                {
                    names.Add(args[i]);
                }
            }

            // With no action names, each action's four labels are listed; the lookup below matches
            // only the fourth, InternalActionText.
            if (names.Count == 0)
            {
                foreach (CuiActionCommandAdapter action in actions)
                {
                    Console.WriteLine("{0}, {1}, {2}, {3}", action.Category, action.ActionText, action.InternalCategory, action.InternalActionText);
                }
            }
            foreach (string name in names)
            {
                // Names match exactly and case-sensitively; if two actions share a name, the first
                // found by GetTypes wins.
                CuiActionCommandAdapter action = actions.FirstOrDefault(a => a.InternalActionText == name);
                if (action == null)
                {
                    Console.Error.WriteLine("No action is named \"{0}\".", name);
                    // An unknown name stops the run with exit code 1, after any earlier names have
                    // already executed.
                    return 1;
                }
                if (action.CanExecute(null))
                {
                    action.Execute(null);
                    Console.WriteLine("{0}: done, IsChecked {1}", name, action.IsChecked);
                }
                else
                {
                    Console.WriteLine("{0}: cannot run now", name);
                }
            }
            return 0;
        }

        /// <summary>
        /// Reads a Wavefront OBJ file into a mesh node named after the file.
        /// </summary>
        private static INode ReadObj(string file)
        {
            Mesh mesh = new Mesh();
            List<string> materials = new List<string>();
            // The smoothing group and material ID carry over from the last s or usemtl line to
            // every later face, and are 0 before either appears.
            uint smoothGroup = 0;
            ushort matID = 0;
            foreach (string line in File.ReadLines(file))
            {
                // Splitting on null separators with RemoveEmptyEntries breaks on any whitespace; a
                // blank line gives no words, so FirstOrDefault is null and the switch skips it, as
                // it skips any keyword not handled here, such as vn or #.
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                switch (words.FirstOrDefault())
                {
                    case "v":
                        mesh.Vertices.Add(ReadPoint(words));
                        break;
                    case "vt":
                        mesh.TVerts.Add(ReadPoint(words));
                        break;
                    case "s":
                        // The value off maps to group 0; any other value must parse as an unsigned
                        // integer.
                        smoothGroup = words[1] == "off" ? 0 : uint.Parse(words[1], CultureInfo.InvariantCulture);
                        break;
                    case "usemtl":
                        // Each material name keeps the index of its first appearance, so usemtl a,
                        // b, a gives IDs 0, 1, 0.
                        if (!materials.Contains(words[1]))
                        {
                            materials.Add(words[1]);
                        }
                        matID = (ushort)materials.IndexOf(words[1]);
                        break;
                    case "f":
                        // Each corner splits on '/' into its vertex, texture and normal indices,
                        // e.g. 3/7/2 gives [3, 7, 2] and 3//2 gives [3, "", 2].
                        string[][] corners = words.Skip(1).Select(corner => corner.Split('/')).ToArray();
                        // Fan triangulation around the first corner: the quad 1 2 3 4 becomes (1,
                        // 2, 3) and (1, 3, 4), and a face with fewer than three corners adds
                        // nothing.
                        for (int i = 2; i < corners.Length; i++)
                        {
                            string[][] triangle = { corners[0], corners[i - 1], corners[i] };
                            uint[] verts = triangle.Select(corner => Index(corner[0])).ToArray();
                            mesh.Faces.Add(new Face(verts[0], verts[1], verts[2], smoothGroup, matID));
                            // A texture face is added only when all three corners carry a texture
                            // index, so TVFaces can hold fewer entries than Faces.
                            if (triangle.All(corner => corner.Length > 1 && corner[1] != ""))
                            {
                                uint[] tverts = triangle.Select(corner => Index(corner[1])).ToArray();
                                mesh.TVFaces.Add(new TVFace(tverts[0], tverts[1], tverts[2]));
                            }
                        }
                        break;
                }
            }
            // The node takes the file name without its extension, e.g. models/box.obj gives box.
            return new INode(Path.GetFileNameWithoutExtension(file), new TriObject(mesh));
        }

        private static Point3 ReadPoint(string[] words)
        {
            // Three zeros are appended so that missing coordinates become 0, e.g. "vt 0.5 0.25"
            // gives (0.5, 0.25, 0); values beyond the third are ignored.
            float[] xyz = words.Skip(1).Select(word => float.Parse(word, CultureInfo.InvariantCulture))
                .Concat(new float[3]).ToArray();
            return new Point3(xyz[0], xyz[1], xyz[2]);
        }

        private static uint Index(string oneBased)
        {
            // Converts OBJ's one-based index to a zero-based one, e.g. "5" gives 4.
            return uint.Parse(oneBased, CultureInfo.InvariantCulture) - 1;
        }
    }
}
