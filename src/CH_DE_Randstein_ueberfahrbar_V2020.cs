namespace Subassembly
{
	using System;
	using System.IO;
	using System.Reflection;
    using System.Windows.Forms;
    using Microsoft.CSharp;
    using System.CodeDom.Compiler;

    /// <summary>
    /// This proxy class is used for dynamically loading subassembly code(src.cs) based on 
    /// different .Net Framework versions (4.0 / 4.5 / 4.5.2 / 4.6 / 4.7)
    /// </summary>
    class CH_DE_Randstein_ueberfahrbar_V2020
    {
		//reference the subassembly object 
		private static object _subassemblyProxy = null;
		private static MethodInfo _DrawMethod = null;
        private static MethodInfo _GetLogicalNamesMethod = null;
        private static MethodInfo _GetInputParametersMethod = null;
        private static MethodInfo _GetOutputParametersMethod = null;
		static CH_DE_Randstein_ueberfahrbar_V2020()
		{
            //first, get current executing assembly file path
            string assemblyFile = Assembly.GetExecutingAssembly().Location;
            // The generated DLL sits beside this assembly, while the template is read from beside
            // the host executable, so the two paths can differ.
            string dllDirectoryPath = Path.GetDirectoryName(assemblyFile);
            //Specify where we are going to put our dynamically generated assembly
            string realDLLFile = Path.Combine(dllDirectoryPath, "bd523f8bc6e84fc29ffc1ff21e89aa2b_Proxy.dll");

            //Get the source code template file path.
            string templateFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),
                "ProxyDllTemplate.tpl");
            bool regenerateDll = false;
            if(!File.Exists(realDLLFile))
            {
                regenerateDll = true;
            }
            else
            {
            //If the template file exists, we check the timestamp and decide if we need to regenerate DLL
                if(File.Exists(templateFile))
                {
                //If templateFile is newly updated, then we re-generate realDLLFile to get new dll
                    DateTime realDLLFileSaveTime = File.GetLastWriteTime(realDLLFile);
                    DateTime templateFileSaveTime = File.GetLastWriteTime(templateFile);
                    // Regenerate only when the template was written strictly later than the DLL;
                    // equal timestamps keep the existing DLL.
                    if(realDLLFileSaveTime < templateFileSaveTime)
                    {
                        regenerateDll = true;
                    }
                }
                else
                {
                    // With the DLL present but no template to compare against, the existing DLL
                    // is kept and loaded below.
                }
            }

            if(regenerateDll)
            {
                //read the wrapper code
                string resultCodes = File.ReadAllText(templateFile);

                //replace the original wrapper code line with new set of subassemblyCodes
                resultCodes = resultCodes.Replace("%SubassemblyClassName_Proxy%", "CH_DE_Randstein_ueberfahrbar_V2020");
                // These tokens must match the placeholders in the template text exactly, because
                // Replace silently leaves any unmatched placeholder in the source.
                resultCodes = resultCodes.Replace("%XamlFileName_Proxy%", "bd523f8bc6e84fc29ffc1ff21e89aa2b");
                resultCodes = resultCodes.Replace("%Version_Proxy%", "13.0.613.0");

                //Specify referenced assemblies required for compiling
                string[] assembliesReferenced =
                    {
                        "System.Windows.Forms.dll", "Microsoft.CSharp.dll", "System.dll"
                    };
                //Firstly delete the already existing real dll
                if(File.Exists(realDLLFile)) File.Delete(realDLLFile);
                //compile the assembly based on new subassemblyCodes
                CompileCodes(resultCodes, assembliesReferenced, realDLLFile);
            }
            // Reached when a DLL already exists and is no older than the template or there is no
            // template, or was just compiled.
            InitializeMethods(realDLLFile);
		}

        /// <summary>
        /// Load the real subassembly class from the assembly file
        /// </summary>
        /// <param name="dllFile"></param>
        private static void InitializeMethods(string dllFile)
        {
            // Any load, type-lookup or construction failure is rethrown, so it escapes the
            // static constructor like a compile failure.
            try
            {
                //Load assembly from dll file
                Assembly theAssembly = Assembly.LoadFrom(dllFile);
                //Get the type
                Type theType = theAssembly.GetType("Autodesk.SubassemblyComposer.CivilRuntime.CH_DE_Randstein_ueberfahrbar_V2020", true);
                //Prepare all methods that exists in real subassembly class
                _DrawMethod = theType.GetMethod("Draw");
				        // GetMethod returns null when the name is absent or ambiguous through
				        // overloads.
				        _GetLogicalNamesMethod = theType.GetMethod("GetLogicalNames");
				        _GetInputParametersMethod = theType.GetMethod("GetInputParameters");
				        _GetOutputParametersMethod = theType.GetMethod("GetOutputParameters");

                //Create the instance of subassembly object
                _subassemblyProxy = Activator.CreateInstance(theType);
            }
            catch(Exception)
            {
                throw;
            }
       }

        /// <summary>
        /// compile the given source code file and save it to outputDLLFile
        /// </summary>
        /// <param name="sourceCodes"></param>
        /// <param name="outputDLLFile"></param>
        private static void CompileCodes(string sourceCodes, string[] assembliesReferenced, string outputDLLPath)
        {
            // The third argument, true, asks for debug information; the output path is the DLL
            // that InitializeMethods loads next.
            CompilerParameters parameters = new CompilerParameters(assembliesReferenced, outputDLLPath, true);
            parameters.GenerateExecutable = false;
            CompilerResults results;
            using(CSharpCodeProvider provider = new CSharpCodeProvider())
            {
                results = provider.CompileAssemblyFromSource(parameters, sourceCodes);
                if(results.Errors.HasErrors)
                {
                    // This escapes the static constructor, so the type becomes unusable for the
                    // rest of the process and every later access throws
                    // TypeInitializationException.
                    throw new ApplicationException("Failed to compile assembly from source!" + results.Errors.ToString());
                }
            }
        }

		public void Draw()
		{
			// Every pass-through shares one static instance created in the static constructor, and
			// a null result from GetMethod makes Invoke throw here.
			_DrawMethod.Invoke(_subassemblyProxy, null);
		}

		public void GetLogicalNames()
		{
			_GetLogicalNamesMethod.Invoke(_subassemblyProxy, null);
		}

		public void GetOutputParameters()
		{
			_GetOutputParametersMethod.Invoke(_subassemblyProxy, null);
		}

		public void GetInputParameters()
		{
			_GetInputParametersMethod.Invoke(_subassemblyProxy, null);
		}
    }
}
