// Stand-in for 3ds Max's Viper3dsMaxBridge assembly: the folder and file type of user compounds, the compiler
// that registers a compound's identifier as an operator, and the table of operators.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Viper3dsMaxBridge
{
    public static class Wrapper
    {
        public static string GetUserCompoundsDirectory()
        {
            string directory = Environment.GetEnvironmentVariable("MCG_USER_COMPOUNDS");
            if (String.IsNullOrEmpty(directory))
            {
                directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "MaxCreationGraph", "User Compounds");
            }
            Directory.CreateDirectory(directory);
            return directory;
        }

        public static string GetCompoundFileExt()
        {
            return ".maxcompound";
        }

        public static string GetGeometryPrimitiveCategory()
        {
            return "Geometry - Primitive";
        }

        // The three flags tune 3ds Max's compiler; this one only checks the graph and registers it.
        public static bool Compile(string file, bool flag1, StringBuilder messages, bool flag2, bool flag3)
        {
            XmlDocument graph = new XmlDocument();
            try
            {
                graph.Load(file);
            }
            catch (Exception e) when (e is XmlException || e is IOException)
            {
                messages.AppendLine(e.Message);
                return false;
            }
            XmlNode identifier = graph.SelectSingleNode("/graph/meta_info/identifier");
            if (identifier == null)
            {
                messages.AppendLine(file + ": the graph has no identifier");
                return false;
            }
            Main.operators.Add(identifier.InnerText);
            return true;
        }
    }

    public static class Main
    {
        internal static readonly HashSet<string> operators = new HashSet<string>
        {
            "Constant", "JSONToVector3Array", "JSONToInt32Array", "SetMaterialIds", "Pass-through: String",
            "SetSmoothingGroups", "CreateMesh", "Output: compound", "SetUVMapChannel"
        };

        public static bool IsOperator(string name)
        {
            return operators.Contains(name);
        }
    }
}
