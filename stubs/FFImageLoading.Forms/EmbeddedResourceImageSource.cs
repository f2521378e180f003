// Stand-in for the image source that FFImageLoading.Forms makes of a "resource://Name[?assembly=Asm]" string
// (Xamarin.FFImageLoading.Forms): a Forms StreamImageSource whose stream is that manifest resource of a loaded assembly.
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class EmbeddedResourceImageSource : StreamImageSource
    {
        public const string Scheme = "resource://";

        public EmbeddedResourceImageSource(string resourceUri)
        {
            ResourceUri = resourceUri;
            string rest = resourceUri.Substring(Scheme.Length);
            int query = rest.IndexOf('?');
            if (query >= 0)
            {
                foreach (string part in rest.Substring(query + 1).Split('&'))
                    if (part.StartsWith("assembly=", StringComparison.OrdinalIgnoreCase))
                        AssemblyName = Uri.UnescapeDataString(part.Substring("assembly=".Length));
                rest = rest.Substring(0, query);
            }
            ResourceName = Uri.UnescapeDataString(rest);
            Stream = token => Task.FromResult(Open());
        }

        /// <summary>The string it was made from, e.g. resource://CalbeVio.Resource.ic_tick.svg.</summary>
        public string ResourceUri { get; }

        /// <summary>The manifest resource name, e.g. CalbeVio.Resource.ic_tick.svg.</summary>
        public string ResourceName { get; }

        /// <summary>The assembly named by ?assembly=, else null (every loaded assembly is searched).</summary>
        public string AssemblyName { get; }

        /// <summary>Opens the resource, or returns null when no loaded assembly holds it.</summary>
        public Stream Open()
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (AssemblyName != null)
            {
                Assembly named = Array.Find(assemblies, a => a.GetName().Name == AssemblyName);
                if (named == null)
                {
                    try { named = Assembly.Load(new AssemblyName(AssemblyName)); }
                    catch (Exception) { return null; }
                }
                assemblies = new[] { named };
            }
            foreach (StringComparison comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
            {
                foreach (Assembly assembly in assemblies)
                {
                    if (assembly.IsDynamic)
                        continue;
                    string[] names;
                    try { names = assembly.GetManifestResourceNames(); }
                    catch (Exception) { continue; }
                    string found = Array.Find(names, n => string.Equals(n, ResourceName, comparison));
                    if (found != null)
                        return assembly.GetManifestResourceStream(found);
                }
            }
            return null;
        }

        public override string ToString() => ResourceUri;
    }
}
