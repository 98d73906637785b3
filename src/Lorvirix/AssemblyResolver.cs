using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;

namespace Lorvirix
{
    /// <summary>
    /// Used to resolve dependend or embedded assemblies and to retrieve an embedded resource stream.
    /// </summary>
    /// <remarks>
    /// Must be activated before usage by following invocation of <see cref="Activate"/>.
    /// </remarks>
    internal static class AssemblyResolver
    {
        /// <summary>
        /// Used for synchronization.
        /// </summary>
        private static readonly object syncRoot = new object( );

        /// <summary>
        /// Cache for already loaded assemblies.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Assembly> loadedAssemblies = new ConcurrentDictionary<string, Assembly>( );

        /// <summary>
        /// Field for <see cref="IsActive"/> property.
        /// </summary>
        private static bool isActive;

        #region Methods

        /// <summary>
        /// Determines whether the <see cref="HandleAssemblyResolve(object, ResolveEventArgs)"/> event handler is attached to the <see cref="AppDomain.CurrentDomain"/>'s
        /// <see cref="AppDomain.AssemblyResolve"/> event.
        /// </summary>
        /// <returns>True if the event is currently active, otherwise false</returns>
        public static bool IsActive
        {
            get
            {
                lock( syncRoot )
                    return isActive;
            }
        }

        /// <summary>
        /// Activates this instance of the <see cref="AssemblyResolver"/> by attaching
        /// the <see cref="HandleAssemblyResolve(object, ResolveEventArgs)"/> event handler
        /// to the <see cref="AppDomain.CurrentDomain"/>'s <see cref="AppDomain.AssemblyResolve"/>
        /// event.
        /// </summary>
        public static void Activate( )
        {
            lock( syncRoot )
            {
                if( !isActive )
                {
                    AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler( HandleAssemblyResolve );
                    isActive = true;
                }
            }
        }

        /// <summary>
        /// Deactivates this instance of the <see cref="AssemblyResolver"/> by detaching
        /// the <see cref="HandleAssemblyResolve(object, ResolveEventArgs)"/> event handler
        /// from the <see cref="AppDomain.CurrentDomain"/>'s <see cref="AppDomain.AssemblyResolve"/>
        /// event.
        /// </summary>
        public static void Deactivate( )
        {
            lock( syncRoot )
            {
                if( isActive )
                {
                    AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler( HandleAssemblyResolve );
                    isActive = false;
                }
            }
        }

        /// <summary>
        /// Retrieves the stream of an embedded assembly resource if any.
        /// </summary>
        /// <param name="assemblyName">Name of the dependend or embedded assembly</param>
        /// <returns>Stream of the embedded assembly resource or null if none is available.</returns>
        private static Stream GetAssemblyResourceStream( AssemblyName assemblyName )
        {
            Assembly assembly = typeof( AssemblyResolver ).Assembly;
            string[] resourceNames = assembly.GetManifestResourceNames( );

            foreach( string resourceName in resourceNames )
            {
                if( resourceName.EndsWith( assemblyName.Name + ".dll" ) )
                    return assembly.GetManifestResourceStream( resourceName );
            }

            return null;
        }

        /// <summary>
        /// Event handler for <see cref="ResolveEventHandler(object, ResolveEventArgs)"/> event in order to react on a failed assembly resolve by the framework
        /// and provide such assemblies.
        /// </summary>
        /// <param name="sender">Source of this event</param>
        /// <param name="e">Arguments that contain detailed information about this event</param>
        private static Assembly HandleAssemblyResolve( object sender, ResolveEventArgs e )
        {
            Assembly assembly;

            // Try to retrieve a cached assembly first ...
            if( !loadedAssemblies.TryGetValue( e.Name, out assembly ) )
            {
                // ... if unsuccessful, try to load the assembly as embedded resource.
                Stream resource = GetAssemblyResourceStream( new AssemblyName( e.Name ) );
                if( resource != null )
                {
                    using( BinaryReader reader = new BinaryReader( resource ) )
                        assembly = Assembly.Load( reader.ReadBytes( ( int )resource.Length ) );

                    // Add the assembly to the cache.
                    assembly = loadedAssemblies.GetOrAdd( e.Name, ( p ) => assembly );
                }
            }

            // The provided assembly or null if unsuccessful.
            return assembly;
        }

        #endregion
    }
}
