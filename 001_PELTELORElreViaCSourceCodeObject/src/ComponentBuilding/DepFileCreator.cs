/*
 * Writes the component's Dep.m4 file by filling placeholders in an embedded template: the
 * component name and vendor id, a USE_ITF line for each additional runtime-system component, and
 * the functions imported from those components' Itf.h headers. Each function list comes from
 * parsing the header with clang, using the configurator's include paths and defines. A function is
 * kept only if the header text also enables it with a matching USE_ define.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PELTELOR.ElreVia.CSourceComponentBuilder;
using PELTELOR.ElreVia.SharpedClang;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding
{
	internal class DepFileCreator
	{
		private IList<string> _additionalRTSCmps = new LList<string>();
		/// <summary>
		/// Holds the template at the start; each Replace step overwrites it, and Create writes the
		/// final text.
		/// </summary>
		private string _fileContent = Resources.Resources.CmpInitDep_m4;					// template

		internal DepFileCreator (BuildConfigurator buildConfigurator, ICSourceComponentBuilder targetBuilder, 
			IList<string> additionalCmps)
		{
			this.BuildConfigurator = buildConfigurator;
			this.TargetBuilder = targetBuilder;
			_additionalRTSCmps = additionalCmps;
		}

		private ICSourceComponentBuilder TargetBuilder { get; set; }

		private BuildConfigurator BuildConfigurator { get; set; }

		/// ----------------------------------------------------------------
		/// <summary>
		/// Write the Dep.m4 file as it is not generated but the static
		/// dependencies are needed when compiled.
		/// </summary>
		/// ----------------------------------------------------------------
		internal void Create()
		{
			SetNameAndId();
			AddAdditionalItfs();
			AddAdditionalImports();

			var depFilePath = System.IO.Path.Combine(this.BuildConfigurator.BuildFolderLocation, this.BuildConfigurator.InternalObjectName + @"Dep.m4");
			AuthFile.WriteAllText(depFilePath, _fileContent, Common.UTF8WithoutBom);
		}

		private void SetNameAndId()
		{
			_fileContent = _fileContent.Replace(@"{CMP_NAME}", this.BuildConfigurator.InternalObjectName);
			_fileContent = _fileContent.Replace(@"{VENDOR_ID}", TargetBuilder.BuildConfig.VendorId);
		}

		private void AddAdditionalItfs()
		{
			LStringBuilder sb = new LStringBuilder();

			foreach (var cmp in _additionalRTSCmps)
			{                
				// For component "CmpFoo" this appends "USE_ITF(`CmpFooItf.m4')" and a newline.
				sb.AppendFormat("USE_ITF(`{0}Itf.m4')\n", cmp);
			}

			_fileContent = _fileContent.Replace(@"{ADDITIONAL_ITF}", sb.ToString());
		}

		private void AddAdditionalImports()
		{
			LStringBuilder sb = new LStringBuilder();

			foreach (var cmp in _additionalRTSCmps)
			{
				var functions = DepFileCreator.GetListOfFunctionsFromItf(this.BuildConfigurator, cmp);

				foreach (var f in functions)
				{
                    // Each imported function name is followed by a comma and a newline.
                    sb.AppendFormat("{0},\n", f.Function);
				}
			}

            _fileContent = _fileContent.Replace(@"{ADDITIONAL_IMPORTS}", sb.ToString());
		}

		/// ----------------------------------------------------------------
		/// <summary>
		/// Reads all the functions from the Itf Files that have to be imported.
		/// </summary>
		/// ----------------------------------------------------------------
		internal static IList<CFunctionDeclaration> GetListOfFunctionsFromItf(BuildConfigurator buildConfig, string cmp)
		{
			SharpedClang.Clang clangLib = new SharpedClang.Clang();
			var headerFile = System.IO.Path.Combine(buildConfig.RuntimeSystemSDK, "Components", cmp + "Itf.h");
			// A missing header throws an ApplicationException, which aborts Create; inside
			// CompileAndLink it is reported as a build error.
			if (!AuthFile.Exists(headerFile))
				throw new ApplicationException(string.Format(Resources.Strings.Error_RtsCmpNotFound, cmp));

			clangLib.IncludePaths = buildConfig._IncludePaths;
			clangLib.Defines = buildConfig._Defines;

			var functions = clangLib.getAllFunctions(headerFile);
			var itfFile = AuthFile.ReadAllText(headerFile, Encoding.UTF8);

			// The loop runs backwards so that RemoveAt does not shift entries that have not been
			// checked yet.
			for (int i = functions.Count - 1; i >= 0; i--)
			{
				var item = functions[i];

				// delete all non imported functions (defines that are only in Itf.h and not in the USE_ITF files
				if (item.Parameters.Count == 1
					 && item.Parameters[0].TypeInfo.IsPointer
					 && item.Parameters[0].TypeInfo.TypeInfo.OriginalTypeName == item.Function + "_struct")
				{
					// Removes a function whose only parameter is a pointer to a type named after
					// the function plus "_struct", for example Foo(Foo_struct *p).
					functions.RemoveAt(i);
				}
				else if( !itfFile.Contains("#define USE_" + item.Function)) {
						// This is a substring test: "CMFoo" is kept if the header contains
						// "#define USE_CMFoo", and a "#define USE_CMFooBar" line also satisfies
						// it.
						functions.RemoveAt(i);
				}
			}

            return functions;
		}
	}
}
