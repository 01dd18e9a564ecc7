/*
 * Opens a resource embedded in a named assembly and returns its stream for the caller to dispose.
 * Any failure, including a missing resource, is rethrown as an exception whose message starts with
 * the assembly name.
 */
using System;
using System.IO;
using System.Reflection;

namespace soldeno.TiddlyMaky
{
    public static class Resourcing
    {
        public static Stream GetEmbeddedFile( string assemblyName, string fileName )
        {
            try
            {
                var assembly = Assembly.Load(assemblyName);
                // The resource name is the assembly name, a dot, then the file name; for example,
                // "A" and "empty.html" give "A.empty.html".
                var resourceStream = assembly.GetManifestResourceStream(assemblyName + "." + fileName);

                if (resourceStream == null) throw new Exception("Could not locate embedded resource '" + fileName + "' in assembly '" + assemblyName + "'"); 

                return resourceStream;
            }
            catch (Exception ex)
            {
                throw new Exception(assemblyName + ": " + ex.Message);
            }


        }
    }
}
