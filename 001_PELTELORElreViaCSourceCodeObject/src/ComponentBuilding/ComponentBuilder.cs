/*
 * Drives the build of a C component. Initialize looks up the target builder, collects the
 * component's C sources, places a temporary build folder and hands a BuildConfigurator to the
 * target builder. If no target builder is found, the collector and configurator stay null and the
 * build operations fail when first used. CompileAndLink, ExportForCheck, DumpCStubsToFile and
 * OpenProjectInIDE share one sequence: configure the target builder, recreate the build folder
 * with the generated main and dependency files, and export the component's POUs and DUTs through
 * the runtime-system exporter. All of them except DumpCStubsToFile also write the project's C
 * sources into the folder. While CompileAndLink runs, messages from the target builder are relayed
 * to the component message category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.UndoManager;
using PELTELOR.ElreVia.Core.VersionCompatibilityManagement;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.CSourceComponentBuilder;
using PELTELOR.ElreVia.HelpManager;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.Utilities;
using System.IO;

namespace PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding
{
	internal class ComponentBuilder
	{
		private SourceFileCollector _sourceCollector;

		internal CSourceComponentObject CComponent { get; private set; }

		internal ICSourceComponentBuilder TargetBuilder { get; private set; }

		internal BuildConfigurator BuildConfigurator { get; private set; }

		/// <summary>
		/// Initialize sets the base location to the target builder's build base combined with the
		/// component name; the folder's extension is appended after it.
		/// </summary>
		internal TemporaryWorkFolder BuildFolder { get; set; }

		/// ----------------------------------------------------------------
		/// <summary>
		/// Gets built Dynamic RT System object.
		/// </summary>
		/// ----------------------------------------------------------------
		internal byte[] DynamicObject { get; private set; }

		internal ComponentBuilder(CSourceComponentObject component, TemporaryWorkFolder buildFolder)
		{
			Initialize(component, buildFolder);
		}

		/// ----------------------------------------------------------------
		/// <summary>
		/// This ctor has no build folder extension.
		/// </summary>
		/// ----------------------------------------------------------------
		public ComponentBuilder(CSourceComponentObject component)
		{
			// With an empty extension the location becomes the base plus a trailing underscore,
			// for example "C:\Builds\Cmp_".
			Initialize(component, new TemporaryWorkFolder(string.Empty));
		}

		private void Initialize(CSourceComponentObject component, TemporaryWorkFolder buildFolder)
		{
			CComponent = component;
			BuildFolder = buildFolder;
			TargetBuilder = Common.GetComponentBuilderInstance(component.MetaObject.ProjectHandle, component.MetaObject.ObjectGuid);

			// Without a target builder none of the build state is set up.
			if (TargetBuilder != null)
			{
				_sourceCollector = new SourceFileCollector(CComponent);
				// The list is collected before the configurator is created because the
				// configurator's source and header lists read from this collector.
				_sourceCollector.CollectList();
				// The base location must be set before SetValuesFromComponentObject, which
				// resolves relative include and library paths against BuildFolderLocation.
				BuildFolder.SetBaseLocation(Path.Combine(TargetBuilder.BuildConfig.BuildFolderBaseLocation, CComponent.MetaObject.Name));
				BuildConfigurator = new BuildConfigurator(_sourceCollector, BuildFolder, TargetBuilder.BuildConfig);
				BuildConfigurator.SetValuesFromComponentObject(CComponent);
			}
		}

		internal bool CompileAndLink()
		{
			bool success = true;
			APEnvironment.MessageStorage.AddMessage(CComponentMessageCategory.Singleton,
				new CComponentMessage(string.Format(Resources.Strings.StartingBuild, CComponent.MetaObject.Name)));
			// The handler is attached outside the try block and removed in finally, so builder
			// messages reach the message storage only during this build; an exception while
			// attaching escapes to the caller.
			SetupMessageHandler();

			try
			{
				TargetBuilder.Configure(BuildConfigurator);
				CreateAndSetupBuildFolder();
				AddComponentCodeFromModule();
				ExportSourceIntoBuildFolder();

				Path.Combine(BuildConfigurator.BuildFolderLocation,
					IECDeclarationsToCStubs.GetIecStubsHeaderFullname(CComponent)).TruncateFile();

				// DynamicObject is assigned only here, so it is set only when every earlier step
				// succeeded.
				Compile();

				APEnvironment.MessageStorage.AddMessage(APEnvironment.CompilerMessageCategory,
					   new BuildResultMessage(string.Format(Resources.Strings.CComponentBuiltWithoutErrors, CComponent.MetaObject.Name),
					   Severity.Information));
			}
			catch (Exception e)
			{
				// An exception with an empty message produces only the generic did-not-compile
				// message.
				if( !string.IsNullOrEmpty(e.Message))
					APEnvironment.MessageStorage.AddMessage(CComponentMessageCategory.Singleton, 
						new CComponentMessage(e.Message, Severity.Error));
				success = false;
				APEnvironment.MessageStorage.AddMessage(APEnvironment.CompilerMessageCategory,					
					new BuildResultMessage(string.Format(Resources.Strings.CComponentDidNotCompileSuccessfully, CComponent.MetaObject.Name),
					Severity.Error));
			}
			finally
			{
				ClearMessageHandler();
			}

			return success;
		}

		/// ----------------------------------------------------------------
		/// <summary>
		/// Does not compile but only writes all sources to build folder.
		/// </summary>
		/// ----------------------------------------------------------------
		internal void ExportForCheck()
		{
			TargetBuilder.Configure(BuildConfigurator);

			CreateAndSetupBuildFolder();
			AddComponentCodeFromModule();
			ExportSourceIntoBuildFolder();
		}

		internal void DumpCStubsToFile(IList<Guid> pous, out string stubCode, out string headerDeclarations)
		{
            // Both outputs start empty, so the early return when there is no compile context
            // leaves them empty.
            stubCode = string.Empty;
            headerDeclarations = string.Empty;

			var cFileName = Path.Combine(BuildConfigurator.BuildFolderLocation, BuildConfigurator.InternalObjectName + ".c");

			TargetBuilder.Configure(BuildConfigurator);
			CreateAndSetupBuildFolder();
			AddComponentCodeFromModule();

			// The template-based main file written by CreateAndSetupBuildFolder is removed, so any
			// file at this path afterwards comes from the exporter run below.
			if( AuthFile.Exists( cFileName))
				AuthFile.Delete(cFileName);

			Guid applGuid = Common.GetApplicationForObject(CComponent.MetaObject);
			ICompileContext context = APEnvironment.LanguageModelMgr.GetCompileContext(applGuid);
			if (context == null) return;

			LList<ISignature> sigs = new LList<ISignature>();

			// POUs without a signature in the compile context are skipped without a message.
			foreach (Guid pou in pous)
			{
				ISignature pouSig = context.GetSignature(pou);
				if (pouSig != null)
				{
					sigs.Add(pouSig);
				}
			}

			var sigArr = M4ExportSignatureCollector.Collect(context, sigs);
			IRTSComponentExporter2 exporter = APEnvironment.CreateRTSComponentExporter();
			exporter.ProjectDirectory = BuildConfigurator.BuildFolderLocation;
			exporter.ProjectName = BuildConfigurator.InternalObjectName;

			// This run produces C code and a type header but no m4 files.
			exporter.GenerateM4 = false;
			exporter.GenerateTypeHeader = true;
			exporter.GenerateC = true;
			exporter.TypeLengthAsValue = true;
			exporter.LibVersion = 1;
			exporter.MessageCategory = CComponentMessageCategory.Singleton;

			exporter.Run(context, sigArr); // here files get written to build directory !!

			// give caller file locations
            stubCode = cFileName;
            headerDeclarations = Path.Combine(BuildConfigurator.BuildFolderLocation, BuildConfigurator.InternalObjectName + "Itf.h");
		}


		/// ----------------------------------------------------------------
		/// <summary>
		/// Opens the project and sources in the external IDE.
		/// </summary>
		/// ----------------------------------------------------------------
		internal void OpenProjectInIDE()
		{
			TargetBuilder.Configure(BuildConfigurator);

			CreateAndSetupBuildFolder();
			ExportSourceIntoBuildFolder();
			// Here the project sources are written before the module code is exported, the reverse
			// of the order used in CompileAndLink and ExportForCheck.
			AddComponentCodeFromModule();

			FileInfo iecStubDeclFileInfo = new FileInfo(
				Path.Combine(BuildConfigurator.BuildFolderLocation,
				IECDeclarationsToCStubs.GetIecStubsHeaderFullname(CComponent)));
			// The generated Itf.h is copied to the IEC stubs header path inside the build folder
			// before the external IDE is opened.
			AuthFile.Copy(Path.Combine(BuildConfigurator.BuildFolderLocation,
				BuildConfigurator.InternalObjectName + "Itf.h"), iecStubDeclFileInfo.FullName, false);

			TargetBuilder.OpenProjectInIDE();
		}

		private void CreateAndSetupBuildFolder()
		{
			// Create empties an existing folder or creates a missing one, so each operation starts
			// in an empty folder and earlier outputs are lost.
			BuildFolder.Create();

			var folder = ComponentObjectUtilities.GetFolder(CComponent.ExtensionsFolder);
			if (folder != null)
			{
				// A subfolder with the extensions folder's name is created so that sources
				// collected under it have a place in the build folder.
				Directory.CreateDirectory(Path.Combine(BuildConfigurator.BuildFolderLocation, folder.GetName(false)));
			}

			CreateMainComponentFile();
			CreateDepFile();
		}

		private void CreateMainComponentFile()
		{
			string cmpInitCode = Resources.Resources.CmpInit_c;
			// Every "{CMP_NAME}" placeholder in the template is replaced by the component build
			// name.
			cmpInitCode = cmpInitCode.Replace(@"{CMP_NAME}", BuildConfigurator.InternalObjectName);
			AuthFile.WriteAllText(Path.Combine(BuildConfigurator.BuildFolderLocation,
				BuildConfigurator.InternalObjectName + @".c"), cmpInitCode, Common.UTF8WithoutBom);
		}

		private void CreateDepFile()
		{
			DepFileCreator depFile = new DepFileCreator(this.BuildConfigurator, 
				this.TargetBuilder, this.CComponent.RTSComponents);

			depFile.Create();
		}

		/// ----------------------------------------------------------------
		/// <summary>
		/// The code module is exported as m4-files into the build folder.
		/// </summary>
		/// ----------------------------------------------------------------
		private void AddComponentCodeFromModule()
		{
			Guid applGuid = Common.GetApplicationForObject(CComponent.MetaObject);
			ICompileContext context = APEnvironment.LanguageModelMgr.GetCompileContext(applGuid);
			// Without a compile context nothing is exported and ProcessM4Files is not called
			// either.
			if (context == null) return;

			IRTSComponentExporter2 exporter = APEnvironment.CreateRTSComponentExporter();
			exporter.ProjectDirectory = BuildConfigurator.BuildFolderLocation;
			exporter.ProjectName = BuildConfigurator.InternalObjectName;
			exporter.LibVersion = 1;
			exporter.TypeLengthAsValue = true;
			exporter.MessageCategory = CComponentMessageCategory.Singleton;
			exporter.SetAdditionalIncludes(_sourceCollector.GetListOfHeaderFiles());

			// Needed to call callback functions from C OS code to POU implementation
			LList<ISignature> sigs = new LList<ISignature>();
			LList<ISignature> sigsWithCSourceExport = new LList<ISignature>();

			// Only direct sub-objects that are POUs or DUTs are considered; other object types are
			// ignored.
			foreach (Guid pou in CComponent.MetaObject.SubObjectGuids)
			{
				var poumeta = APEnvironment.ObjectMgr.GetMetaObjectStub(CComponent.MetaObject.ProjectHandle, pou);

				if (typeof(POUObject.IPOUObject).IsAssignableFrom(poumeta.ObjectType) ||
					typeof(DUTObject.IDUTObject).IsAssignableFrom(poumeta.ObjectType))
				{
					ISignature pouSig = context.GetSignature(poumeta.ObjectGuid);
					if (pouSig != null)
					{
						sigs.Add(pouSig);

						// Signatures with the C-source-export attribute go into both sets, so they
						// are exported as m4 and as C.
						if (pouSig.HasAttribute(RTSExportAttributes.ATTRIBUTE_C_SOURCE_EXPORT))
						{
							sigsWithCSourceExport.Add(pouSig);
						}
					}
				}
			}

			var sigArr = M4ExportSignatureCollector.Collect(context, sigs);
			var sigArrWithCSourceExport = M4ExportSignatureCollector.Collect(context, sigsWithCSourceExport);

			// The same exporter is reused: the first run writes m4 for every signature, and the
			// second writes C only for the attributed ones. That is why the flags are switched
			// between the runs.
			exporter.GenerateM4 = true;
			exporter.GenerateC = false;
			exporter.Run(context, sigArr); // here files get written to build directory !!
			exporter.GenerateM4 = false;
			exporter.GenerateC = true;
			exporter.Run(context, sigArrWithCSourceExport); // here files get written to build directory !!

			// The target builder processes the m4 files only after both exporter runs have written
			// their output.
			TargetBuilder.ProcessM4Files();
		}

		/// ----------------------------------------------------------------
		/// <summary>
		/// All the sources from the project gets written to the build folder.
		/// </summary>
		/// ----------------------------------------------------------------
		private void ExportSourceIntoBuildFolder()
		{
			foreach (var node in _sourceCollector.List)
			{
				var csource = node.GetObject(false) as CSourceCodeObject;
				// The file path is the collector's relative path below the build folder, and
				// missing subfolders are created first.
				var fileInfo = new FileInfo(GetFilePath(node));
				Directory.CreateDirectory(fileInfo.DirectoryName);
				AuthFile.WriteAllText(fileInfo.FullName, csource.Text, Common.UTF8WithoutBom);
			}
		}

		private void Compile()
		{
			DynamicObject = TargetBuilder.CreateDynamicObject();
		}

		private void OnShowBuildMessage(object sender, SourceBuildMessageEventArgs e)
		{
			APEnvironment.MessageStorage.AddMessage(CComponentMessageCategory.Singleton, e.Message);
		}

		internal bool IsUpToDate()
		{
			// The up-to-date check relies only on the component's Compiled flag; no files are
			// examined.
			bool uptodate = CComponent.Compiled;

			if (uptodate == true)
			{
				APEnvironment.MessageStorage.AddMessage(CComponentMessageCategory.Singleton,
						new CComponentMessage(string.Format(Resources.Strings.ComponentIsUpToDate, CComponent.MetaObject.Name)));
			}

			return uptodate;
		}

		internal IList<FileInfo> GeneratedFilenames()
		{
			// These are the same three generated names that BuildConfigurator adds to its source
			// and header lists.
			return new LList<FileInfo>(3)
			{
				new FileInfo(Path.Combine(BuildConfigurator.BuildFolderLocation, BuildConfigurator.InternalObjectName + ".c")),
				new FileInfo(Path.Combine(BuildConfigurator.BuildFolderLocation, BuildConfigurator.InternalObjectName + "Dep.h")),
				new FileInfo(Path.Combine(BuildConfigurator.BuildFolderLocation, BuildConfigurator.InternalObjectName + "Itf.h"))
			};
		}

		/// ----------------------------------------------------------------
		/// <summary>
		/// Gets the absolute path of a file.
		/// </summary>
		/// ----------------------------------------------------------------
		internal string GetFilePath(IPSNode2 node)
		{
			// For build folder "C:\B\Cmp_" and collector path "src\a.c" this returns
			// "C:\B\Cmp_\src\a.c".
			return Path.Combine(BuildConfigurator.BuildFolderLocation, _sourceCollector.GetFilePath(node));
		}

		private void SetupMessageHandler()
		{
			TargetBuilder.ShowBuildMessage += new EventHandler<SourceBuildMessageEventArgs>(OnShowBuildMessage);
		}

		private void ClearMessageHandler()
		{
			// Removing with a new delegate instance works because delegates compare equal when
			// target and method match.
			TargetBuilder.ShowBuildMessage -= new EventHandler<SourceBuildMessageEventArgs>(OnShowBuildMessage);
		}
	}
}
