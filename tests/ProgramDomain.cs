using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit.Sdk;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace M10.Tests
{
    /// <summary>
    /// Runs a test as the program runs: M10 finds its settings beside the entry assembly, which a
    /// test host does not have. Each run gets a new AppDomain whose entry assembly is a copy of
    /// this assembly, m10client.exe in a new folder of lowercase letters (Mono's file access
    /// minds case, and the settings path is lowercased).
    /// </summary>
    public static class ProgramDomain
    {
        /// <summary>
        /// The entry point that ExecuteAssembly runs; it only makes this assembly the entry one.
        /// </summary>
        public static void Main()
        {
        }

        /// <summary>
        /// Inside the program's domain: its folder and its settings files.
        /// </summary>
        public static string Dir { get { return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location); } }
        public static string Ini { get { return Path.Combine(Dir, "m10client.ini"); } }
        public static string Xml { get { return Path.Combine(Dir, "m10client.xml"); } }

        /// <summary>
        /// Runs test, which must capture nothing, in a new program domain, and fails with what
        /// it threw.
        /// </summary>
        public static void Run(CrossAppDomainDelegate test)
        {
            string dir = Path.Combine(Path.GetTempPath(), "m10test" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string exe = Path.Combine(dir, "m10client.exe");
            File.Copy(typeof(ProgramDomain).Assembly.Location, exe);
            // Without shadow copies, M10.dll is loaded beside the kernel32 stand-in that it maps.
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ShadowCopyFiles = "false";
            AppDomain domain = AppDomain.CreateDomain(dir, null, setup);
            try
            {
                domain.ExecuteAssembly(exe);
                domain.SetData("test", test);
                domain.DoCallBack(RunTest);
                string failure = (string)domain.GetData("failure");
                if (failure != null)
                {
                    throw new XunitException(failure);
                }
            }
            finally
            {
                AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
        }

        static void RunTest()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            try
            {
                ((CrossAppDomainDelegate)domain.GetData("test"))();
            }
            catch (Exception ex)
            {
                domain.SetData("failure", ex.ToString());
            }
            finally
            {
                // A failed test may leave forms open, which would keep the domain from unloading.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    form.Dispose();
                }
            }
        }
    }
}
