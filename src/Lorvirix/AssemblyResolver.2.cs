using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;

namespace Lorvirix
{
    /// <summary>
    /// Programmatically loads dependencies embedded as resources when they cannot be resolved otherwise
    /// </summary>
    internal static class AssemblyResolver
    {
        // Static
        private static readonly object syncRoot = new object();
        private static readonly ConcurrentDictionary<string, Assembly> loadedAssemblies = new ConcurrentDictionary<string, Assembly>();
        private static bool isActive;

        // Properties
        public static bool IsActive
        {
            get
            {
                lock (syncRoot)
                {
                    return isActive;
                }
            }
        }

        // Public methods
        public static void Activate()
        {
            lock (syncRoot)
            {
                if (!(isActive))
                {
                    AppDomain.CurrentDomain.AssemblyResolve += HandleAssemblyResolve;
                    isActive = true;
                }
            }
        }

        public static void Deactivate()
        {
            lock (syncRoot)
            {
                if (isActive)
                {
                    AppDomain.CurrentDomain.AssemblyResolve -= HandleAssemblyResolve;
                    isActive = false;
                }
            }
        }

        // Helper methods
        private static Stream GetAssemblyResourceStream(AssemblyName assemblyName)
        {
            Assembly executingAssembly = typeof(AssemblyResolver).Assembly;
            foreach (string resourceName in executingAssembly.GetManifestResourceNames())
            {
                if (resourceName.EndsWith(assemblyName.Name + ".dll"))
                {
                    return executingAssembly.GetManifestResourceStream(resourceName);
                }
            }
            return null;
        }

        private static Assembly HandleAssemblyResolve(object sender, ResolveEventArgs e)
        {
            // If this assembly is unknown
            Assembly assembly;
            if (!(loadedAssemblies.TryGetValue(e.Name, out assembly)))
            {
                // If this is internal dependency go fetch the assembly data
                Stream assemblyStream = GetAssemblyResourceStream(new AssemblyName(e.Name));
                if (assemblyStream != null)
                {
                    using (BinaryReader assemblyReader = new BinaryReader(assemblyStream))
                    {
                        assembly = Assembly.Load(assemblyReader.ReadBytes((int)assemblyStream.Length));
                    }

                    // Make sure the assembly is really loaded only once
                    assembly = loadedAssemblies.GetOrAdd(e.Name, (key) => { return assembly; });
                }
            }
            return assembly;
        }
    }
}
