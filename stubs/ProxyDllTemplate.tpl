// Stand-in for the host program's ProxyDllTemplate.tpl, which can't be had here. The proxy
// fills in the class name, the definition file and the version, then compiles this; each
// call prints one line showing what was filled in.
namespace Autodesk.SubassemblyComposer.CivilRuntime
{
    using System;

    public class %SubassemblyClassName_Proxy%
    {
        private static void Report(string method)
        {
            Console.WriteLine("%SubassemblyClassName_Proxy%." + method + ": %XamlFileName_Proxy%.xaml, version %Version_Proxy%");
        }

        public void Draw() { Report("Draw"); }

        public void GetLogicalNames() { Report("GetLogicalNames"); }

        public void GetInputParameters() { Report("GetInputParameters"); }

        public void GetOutputParameters() { Report("GetOutputParameters"); }
    }
}
