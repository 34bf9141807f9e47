// Stand-in for the host CAD program, which can't be had here. Like the host, it loads the
// subassembly DLL, creates one instance of the proxy class and calls the named methods on it.
// Usage: mono Host.exe DLL CLASS METHOD...
using System;
using System.Reflection;

class Host
{
    static void Main(string[] args)
    {
        Type subassemblyType = Assembly.LoadFrom(args[0]).GetType(args[1], true);
        object subassembly = Activator.CreateInstance(subassemblyType);
        for (int i = 2; i < args.Length; i++)
        {
            subassemblyType.GetMethod(args[i]).Invoke(subassembly, null);
        }
    }
}
