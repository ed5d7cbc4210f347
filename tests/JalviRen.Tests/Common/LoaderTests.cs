/*
 * Checks Loader.GetPlugins against three classes that implement a test-only interface: one in this
 * assembly, one whose constructor throws, and one compiled at run time into a Plugins folder
 * beside the test binaries. The callback decides how each creation is guarded, so the test records
 * the failures itself.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CALLEMEX.Common.Plugins;
using Microsoft.CSharp;
using Xunit;

namespace JalviRen.Tests.Common
{
    /// <summary>
    /// A plug-in interface of the tests' own.
    /// </summary>
    public interface ITestPlugin
    {
    }

    public class GoodPlugin : ITestPlugin
    {
    }

    public class FailingPlugin : ITestPlugin
    {
        /// <summary>
        /// Throws on every construction. Because the plug-in is created through reflection, this
        /// exception reaches the callback wrapped in a TargetInvocationException.
        /// </summary>
        public FailingPlugin()
        {
            throw new InvalidOperationException("broken plug-in");
        }
    }

    public class LoaderTests
    {
        /// <summary>
        /// As ActionLibrary and MonitorManager call it: each plug-in is created inside the
        /// callback's try, a failing one is reported there and the others, from the program's
        /// assemblies and from the Plugins folder, are returned.
        /// </summary>
        [Fact]
        public void GetPlugins_ReportsTheFailingPluginAndReturnsTheOthers()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins");
            Directory.CreateDirectory(folder);
            string pluginPath = Path.Combine(folder, "FolderPlugin.dll");
            // The compiled plug-in references this test assembly so that its class can implement
            // ITestPlugin.
            CompilerParameters parameters = new CompilerParameters(new[] { typeof(ITestPlugin).Assembly.Location }, pluginPath);
            CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(parameters,
                "public class FolderPlugin : JalviRen.Tests.Common.ITestPlugin { }");
            Assert.False(compiled.Errors.HasErrors);

            List<Type> failed = new List<Type>();
            List<ITestPlugin> plugins;
            try
            {
                plugins = Loader.GetPlugins<ITestPlugin>(AppDomain.CurrentDomain, (Action ld, Type t) =>
                {
                    try
                    {
                        // Only TargetInvocationException is caught here; any other exception
                        // escapes GetPlugins and fails the test.
                        ld();
                    }
                    catch (TargetInvocationException ex)
                    {
                        Assert.IsType<InvalidOperationException>(ex.InnerException);
                        failed.Add(t);
                    }
                });
            }
            finally
            {
                // Deleted in finally, so even a GetPlugins that throws leaves no Plugins folder
                // for the tests that follow.
                Directory.Delete(folder, true);
            }

            Assert.Equal(new[] { typeof(FailingPlugin) }, failed);
            // The names are sorted so that the order in which GetPlugins returns the plug-ins does
            // not affect the result.
            Assert.Equal(new[] { "FolderPlugin", "GoodPlugin" }, plugins.Select(p => p.GetType().Name).OrderBy(n => n));
        }
    }
}
