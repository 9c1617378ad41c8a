/*
 * P/Invoke wrappers call MaxCreationGraphEditor.dll, with strings marshalled as UTF-16 because of
 * CharSet.Unicode and LPWStr. Some native functions are exposed directly. Show, Hide and IsVisible
 * instead pass an editor handle that GetGraphEditor returns and TheGraphEditor caches on first
 * use. IsVisible checks for a cached handle first, so asking whether the editor is visible does
 * not create it. LoadGraph and ToggleGraphVisibilityState build on Show, Hide and IsVisible, so
 * the first call that shows the editor is also the one that obtains the handle.
 */
using System;
using System.Runtime.InteropServices;
using UiViewModels.Actions;
using ProceduralContentActions.Resources;

namespace ProceduralContentActions
{
    public static class PCGraphEditorBridge
    {
        #region Methods

        [DllImport("MaxCreationGraphEditor.dll", CharSet = CharSet.Unicode)]
        static extern IntPtr GetGraphEditor();

        [DllImport("MaxCreationGraphEditor.dll", CharSet = CharSet.Unicode)]
        static extern void ShowGraphEditor(IntPtr graphEditor);

        [DllImport("MaxCreationGraphEditor.dll", CharSet = CharSet.Unicode)]
        static extern void HideGraphEditor(IntPtr graphEditor);

        /// <summary>
        /// Returns an int, and IsVisible treats any nonzero value as visible.
        /// </summary>
        [DllImport("MaxCreationGraphEditor.dll", CharSet = CharSet.Unicode)]
        static extern int IsGraphEditorVisible(IntPtr graphEditor);

        [DllImport("MaxCreationGraphEditor.dll", CharSet = CharSet.Unicode)]
        public static extern void InstallViperPackage();

        [DllImport("MaxCreationGraphEditor.dll", CharSet = CharSet.Unicode)]
        public static extern void NewViperGraph();

        [DllImport("MaxCreationGraphEditor.dll", CharSet = CharSet.Unicode)]
        public static extern void MakeBlankTabCurrent();

        [DllImport("MaxCreationGraphEditor.dll", CharSet = CharSet.Unicode)]
        public static extern void AddNodeToCurrentTab([MarshalAs(UnmanagedType.LPWStr)] string opIdentifier);

        [DllImport("MaxCreationGraphEditor.dll", CharSet = CharSet.Unicode)]
        public static extern void OpenViperGraph();

        [DllImport("MaxCreationGraphEditor.dll", CharSet = CharSet.Unicode)]
        private static extern void LoadViperGraph([MarshalAs(UnmanagedType.LPWStr)] String file);

        [DllImport("MaxCreationGraphEditor.dll", CharSet = CharSet.Unicode)]
        public static extern void ReloadOperators();

        [DllImport("MaxCreationGraphEditor.dll", CharSet = CharSet.Unicode)]
        public static extern void UpdateTabs([MarshalAs(UnmanagedType.LPWStr)] String operatorName);

        public static void Show()
        {
            ShowGraphEditor(TheGraphEditor.Instance);
        }

        public static void Hide()
        {
            HideGraphEditor(TheGraphEditor.Instance);
        }

        public static void LoadGraph(string fileName)
        {
            // Reading the handle inside Show creates the editor if needed and makes it visible
            // before the file is loaded.
            Show();
            LoadViperGraph(fileName);
        }

        public static bool IsVisible()
        {
            // Without this check, reading Instance would call GetGraphEditor and create the editor
            // just to ask whether it is showing.
            if (!TheGraphEditor.HasInstance())
            {
                return false;
            }
            return IsGraphEditorVisible(TheGraphEditor.Instance) != 0;
        }

        /// <summary>
        /// When no editor exists yet, IsVisible is false, so the first toggle creates and shows it.
        /// </summary>
        public static void ToggleGraphVisibilityState()
        {
            if (IsVisible())
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        public static void ReloadAllOperators()
        {
            ReloadOperators();
        }

        public static void UpdateAllTabs(string operatorName)
        {
            UpdateTabs(operatorName);
        }
        #endregion
        private class TheGraphEditor
        {
            #region Properties

            /// <summary>
            /// Calls GetGraphEditor only while the cached handle is IntPtr.Zero, so a zero result
            /// is retried on the next read.
            /// </summary>
            public static IntPtr Instance
            {
                get
                {
                    if (IntPtr.Zero == instance)
                    {
                        instance = GetGraphEditor();
                    }
                    return instance;
                }
            }

            #endregion
            #region Methods

            /// <summary>
            /// Reports whether a handle is cached without calling into the native library.
            /// </summary>
            public static bool HasInstance()
            {
                return (IntPtr.Zero != instance);
            }

            #endregion
            #region Private Constructors and Destructors

            /// <summary>
            /// The private constructor stops instances from being created, so the cache is used
            /// only through static members.
            /// </summary>
            private TheGraphEditor()
            {
            }

            #endregion
            #region Private Data Members

            /// <summary>
            /// Starts as IntPtr.Zero and is set by the first read of Instance that gets a nonzero
            /// handle.
            /// </summary>
            private static IntPtr instance;

            #endregion
        }

    }
}
