// Stand-in for 3ds Max's Autodesk.Max.MaxPlus assembly: a scene of named nodes, each holding an object,
// triangle meshes that keep what the host puts in them, the selection and the quiet-mode flag.
using System.Collections.Generic;

namespace Autodesk.Max.MaxPlus
{
    public class Point3
    {
        public Point3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float X { get; private set; }
        public float Y { get; private set; }
        public float Z { get; private set; }
    }

    public class Face
    {
        private readonly uint[] verts;

        public Face(uint a, uint b, uint c, uint smoothGroup, ushort matID)
        {
            verts = new[] { a, b, c };
            SmoothGroup = smoothGroup;
            MatID = matID;
        }

        public uint SmoothGroup { get; private set; }
        public ushort MatID { get; private set; }

        public uint GetVert(int corner)
        {
            return verts[corner];
        }
    }

    public class TVFace
    {
        public TVFace(uint a, uint b, uint c)
        {
            A = a;
            B = b;
            C = c;
        }

        public uint A { get; private set; }
        public uint B { get; private set; }
        public uint C { get; private set; }
    }

    public class Mesh
    {
        public readonly List<Point3> Vertices = new List<Point3>();
        public readonly List<Face> Faces = new List<Face>();
        public readonly List<Point3> TVerts = new List<Point3>();
        public readonly List<TVFace> TVFaces = new List<TVFace>();

        public int NumVertices { get { return Vertices.Count; } }
        public int NumFaces { get { return Faces.Count; } }

        public Point3 GetVertex(int i) { return Vertices[i]; }
        public Face GetFace(int i) { return Faces[i]; }
        public uint GetFaceSmoothGroup(int i) { return Faces[i].SmoothGroup; }
        public ushort GetFaceMatID(int i) { return Faces[i].MatID; }
        public bool HasTVFaces() { return TVFaces.Count > 0; }
        public TVFace GetTVFace(int i) { return TVFaces[i]; }
        public Point3 GetTVert(int i) { return TVerts[i]; }
        /// <summary>
        /// This always returns true in this stub, whereas in 3ds Max it reports whether the wrapper
        /// still refers to a live native object.
        /// </summary>
        public bool _IsValidWrapper() { return true; }
    }

    public class Object
    {
        public TriObject AsTriObject()
        {
            return this as TriObject;
        }

        public bool _IsValidWrapper()
        {
            return true;
        }
    }

    public class TriObject : Object
    {
        private readonly Mesh mesh;

        public TriObject(Mesh mesh)
        {
            this.mesh = mesh;
        }

        public Mesh GetMesh()
        {
            return mesh;
        }

        public bool _IsSamePtr(Object obj)
        {
            return ReferenceEquals(this, obj);
        }

        // AsTriObject converts nothing here, so there is never a copy to delete.
        public void DeleteMe()
        {
        }
    }

    public class ObjectState
    {
        private readonly Object obj;

        public ObjectState(Object obj)
        {
            this.obj = obj;
        }

        public Object Getobj()
        {
            return obj;
        }

        public bool _IsValidWrapper()
        {
            return obj != null;
        }
    }

    public class INode
    {
        private readonly Object obj;

        public INode(string name, Object obj)
        {
            Name = name;
            this.obj = obj;
        }

        public string Name { get; private set; }

        // Nothing is animated here, so every time gives the same state.
        public ObjectState EvalWorldState(int time)
        {
            return new ObjectState(obj);
        }
    }

    public static class Core
    {
        /// <summary>
        /// This always gives time 0 in this stub, whereas 3ds Max returns the current time of its
        /// time slider.
        /// </summary>
        public static int GetCurrentTime()
        {
            return 0;
        }
    }

    public static class SelectionManager
    {
        private static readonly List<INode> selection = new List<INode>();

        public static int GetCount()
        {
            return selection.Count;
        }

        public static INode GetNode(int i)
        {
            return selection[i];
        }

        public static void SelectNode(INode node)
        {
            selection.Add(node);
        }
    }

    public static class Application
    {
        private static bool quietMode;

        public static bool GetQuietMode()
        {
            return quietMode;
        }

        public static void SetQuietMode(bool quiet)
        {
            quietMode = quiet;
        }
    }
}
