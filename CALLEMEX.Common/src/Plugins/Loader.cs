using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace CALLEMEX.Common.Plugins
{
    /// <summary>
    /// Finds and creates the plug-ins of a given interface, in the program's own assemblies and in
    /// the Plugins folder beside the executable.
    /// </summary>
    public static class Loader
    {
        #region Constants

        /// <summary>
        /// The folder beside the executable that holds the plug-in assemblies.
        /// </summary>
        private const string PLUGIN_FOLDER = "Plugins";

        #endregion

        #region Methods

        /// <summary>
        /// Creates one instance of every concrete class that implements <typeparamref name="T"/>.
        /// Each class is handed to <paramref name="load"/> with the action that creates it; the
        /// callback runs that action, so a plug-in whose constructor throws can be reported there
        /// while the others still load.
        /// </summary>
        /// <typeparam name="T">The plug-in interface.</typeparam>
        /// <param name="domain">The domain whose assemblies, and whose base directory's Plugins
        /// folder, are searched.</param>
        /// <param name="load">Called for each plug-in class with the action that creates it and adds
        /// it to the result.</param>
        /// <returns>The plug-ins that were created.</returns>
        public static List<T> GetPlugins<T>(AppDomain domain, Action<Action, Type> load)
        {
            List<T> plugins = new List<T>();

            foreach (Type type in GetAssemblies(domain).SelectMany(a => GetTypes(a)))
            {
                if (type.IsClass && !type.IsAbstract && typeof(T).IsAssignableFrom(type) &&
                    type.GetConstructor(Type.EmptyTypes) != null)
                {
                    Type pluginType = type;
                    load(() => plugins.Add((T)Activator.CreateInstance(pluginType)), pluginType);
                }
            }

            return plugins;
        }

        /// <summary>
        /// The domain's loaded assemblies, then those of the Plugins folder that are not loaded yet.
        /// </summary>
        private static List<Assembly> GetAssemblies(AppDomain domain)
        {
            List<Assembly> assemblies = domain.GetAssemblies().Where(a => !a.IsDynamic).ToList();
            string folder = Path.Combine(domain.BaseDirectory, PLUGIN_FOLDER);

            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*.dll"))
                {
                    string name;
                    try
                    {
                        name = AssemblyName.GetAssemblyName(file).FullName;
                    }
                    catch (BadImageFormatException)
                    {
                        // a native library that a plug-in uses, not an assembly
                        continue;
                    }
                    if (!assemblies.Any(a => a.FullName == name))
                        assemblies.Add(Assembly.LoadFrom(file));
                }
            }

            return assemblies;
        }

        /// <summary>
        /// The types of an assembly; where some cannot be loaded, the ones that can.
        /// </summary>
        private static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }

        #endregion
    }
}
