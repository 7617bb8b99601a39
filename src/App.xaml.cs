/*
 * On startup, registers an assembly-resolve handler that loads missing assemblies from resources
 * embedded in the executable. It then sets the UI language from a system property and shows the
 * main window with a new BatchProject as its data context. If registering the handler throws, the
 * error is shown in a message box and startup still goes on.
 */
using System.Windows;
using System.IO;
using System.Reflection;
using CGTLib;
using System;
using System.Windows.Automation;
using BatchTool.GUI;

namespace BatchTool
{
    public partial class App : Application
    {
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Application.Startup" /> event.
        /// </summary>
        /// <param name="startupEventArgs">A <see cref="T:System.Windows.StartupEventArgs" /> that contains the event data.</param>
        protected override void OnStartup(StartupEventArgs startupEventArgs)
        {
            try
            {
                // Registered before the main window is built, so assemblies first needed while
                // opening it can be served from embedded resources.
                INCLUDE_EXTERNAL_DLL_FILES();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.ToString());
            }


            base.OnStartup(startupEventArgs);
            openWindow(startupEventArgs);
        }



        void openWindow(StartupEventArgs startupEventArgs)
        {
            LanguageManager.SetLanguage(SystemVariables.GetSystemProperty(SystemVariables.SystemVariable.ALVONIX_LOCALE));


            BatchProject project = new BatchProject();
            // The command-line arguments are handed to the window unchanged.
            var main = new BatchTool.GUI.MainWindow(startupEventArgs.Args) { DataContext = project };

            main.Show();
        }


        /// <summary>
        /// "Adds" the referenced dlls to the main application to make it one big .exe
        /// </summary>
        private static void INCLUDE_EXTERNAL_DLL_FILES()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                Assembly entryAssembly = Assembly.GetEntryAssembly();

                // For example, an entry point declared in namespace BatchTool and a request for
                // "CGTLib, Version=…" gives the resource name "BatchTool.CGTLib.dll".
                string resourceName =
                    string.Format("{0}.{1}.dll", entryAssembly.EntryPoint.DeclaringType.Namespace, new AssemblyName(args.Name).Name);

                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                {
                    // Returning null lets the runtime report the load failure as it normally
                    // would.
                    if (stream == null) return null;
                    byte[] assemblyData = new byte[stream.Length];
                    stream.Read(assemblyData, 0, assemblyData.Length);
                    return Assembly.Load(assemblyData);
                }
            };
        }
    }
}
