/*
 * Gives the tests a private compounds folder, a way to run the example host as a child process,
 * test meshes and OBJ files, and capture of native stdout. The static constructor runs before any
 * member is used. It empties the folder and points MCG_USER_COMPOUNDS at it, which
 * Wrapper.GetUserCompoundsDirectory reads in process and the child host inherits.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Max.MaxPlus;
using Xunit;

namespace ProceduralContentActions.Tests
{
    /// <summary>
    /// What the tests need of 3ds Max's part: the compounds folder, the example host and the editor's output.
    /// </summary>
    internal static class Host
    {
        public static readonly string Compounds = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "User Compounds");

        static Host()
        {
            // Compounds left by an earlier test run would make the keep-existing checks pass or
            // fail wrongly.
            if (Directory.Exists(Compounds))
            {
                Directory.Delete(Compounds, true);
            }
            Environment.SetEnvironmentVariable("MCG_USER_COMPOUNDS", Compounds);
        }

        /// <summary>
        /// Runs the example host with the arguments and returns the lines that it prints.
        /// </summary>
        public static string[] Run(params string[] args)
        {
            // Every argument is wrapped in double quotes so names with spaces stay one argument.
            // For example, ("--quiet", "New Max Creation Graph") becomes MaxHost.exe "--quiet"
            // "New Max Creation Graph".
            ProcessStartInfo start = new ProcessStartInfo("mono", "MaxHost.exe \"" + String.Join("\" \"", args) + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            };
            using (Process host = Process.Start(start))
            {
                // Reading to the end before WaitForExit keeps the child from blocking on a full
                // output pipe.
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                Assert.Equal(0, host.ExitCode);
                // Splitting on '\n' and dropping empty entries means the trailing newline adds no
                // empty last line.
                return output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public static string WriteObj(string name, params string[] lines)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
            File.WriteAllLines(file, lines);
            return file;
        }

        public static INode MeshNode(string name)
        {
            Mesh mesh = new Mesh();
            mesh.Vertices.AddRange(new[] { new Point3(0, 0, 0), new Point3(1, 0, 0), new Point3(0, 1, 0) });
            // This is a single triangle over vertices 0,1,2, with no texture faces.
            mesh.Faces.Add(new Face(0, 1, 2, 1, 0));
            return new INode(name, new TriObject(mesh));
        }

        [DllImport("libc")]
        private static extern int dup(int fd);

        [DllImport("libc")]
        private static extern int dup2(int fd, int fd2);

        [DllImport("libc")]
        private static extern int creat(string path, int mode);

        [DllImport("libc")]
        private static extern int close(int fd);

        /// <summary>
        /// Returns what native code, the editor among it, prints to stdout while the action runs.
        /// </summary>
        public static string NativeOutput(Action action)
        {
            string file = Path.GetTempFileName();
            // dup(1) saves the real stdout so it can be restored. The mode "600" read in base 8 is
            // 384, meaning owner read and write.
            int stdout = dup(1), capture = creat(file, Convert.ToInt32("600", 8));
            // After this, file descriptor 1 is the temp file, so anything native code writes to
            // stdout goes there.
            dup2(capture, 1);
            try
            {
                action();
            }
            finally
            {
                // The restore runs in finally, so stdout comes back even if the action throws.
                dup2(stdout, 1);
                close(capture);
                close(stdout);
            }
            // The file is read only after the capture descriptor is closed.
            string output = File.ReadAllText(file);
            File.Delete(file);
            return output;
        }
    }
}
