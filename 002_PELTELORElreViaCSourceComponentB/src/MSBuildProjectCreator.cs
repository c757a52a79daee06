using System;
using System.Collections.Generic;
using System.Xml.Linq;
using PELTELOR.ElreVia.Utilities;
using System.IO;
using PELTELOR.ElreVia.CSourceComponentBuilder.Resources;


namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
    /// <summary>
    /// Writes a .vcxproj, its .filters file and a .sln into the configurator's build folder for one
    /// platform with Debug and Release.
    /// </summary>
    internal class MSBuildProjectCreator
    {
        private readonly IBuildConfigurator _buildConfigurator;
        private readonly BuildConfiguration _buildConfig;

        /// <summary>
        /// PlatformName = Win32 or x64
        /// </summary>
        public string PlatformName { get; } = "Win32";

        /// <summary>
        /// Initialization of an instance of <c>MSBuildProjectCreator</c>. 
        /// </summary>
        /// <param name="buildConfigurator"> A <c>BuildConfigurator</c> object. </param>
        /// <param name="buildConfig"> A <c>BuildConfiguration</c> object. </param>
        public MSBuildProjectCreator(IBuildConfigurator buildConfigurator, IBuildConfiguration buildConfig)
        {
            this._buildConfigurator = buildConfigurator;
            // Requires the concrete BuildConfiguration type. Any other IBuildConfiguration
            // implementation throws InvalidCastException here.
            _buildConfig = (BuildConfiguration)buildConfig;
            // The platform is fixed at construction from the PLC's bitness and is used for both
            // configurations.
            if (_buildConfig.Is64BitPlc)
                PlatformName = "x64";
        }


        /// <summary>
        /// This method creates an MS Visual Studio project and solution file for the build process.
        /// </summary>
        /// <returns> The path of the created solution file. </returns>
        internal string Create()
        {
            // The project file has to come first, because its name is used to name the filters
            // file and is written into the solution.
            string projectName = CreateProjectFile();
            CreateFilterFile(projectName);
            return CreateSolutionFile(projectName);
        }


        /// <summary>
        /// projectName replaces {PROJECT_NAME} in the solution template. The .sln itself is named
        /// after ComponentBuildName, so Foo.sln sits next to Foo.vcxproj.
        /// </summary>
        internal string CreateSolutionFile(string projectName)
        {
            LStringBuilder builder = new LStringBuilder(Files.SolutionTemplate);
            builder.Replace(@"{PROJECT_NAME}", projectName);

            // sln-Datei speichern
            string solutionFile = Path.Combine(_buildConfigurator.BuildFolderLocation, string.Format(@"{0}.sln", this._buildConfig.ComponentBuildName));
            AuthFile.WriteAllText(solutionFile, builder.ToString());
            return solutionFile;
        }


        /// <summary>
        /// Each source file gets the Source Files filter and each header the Header Files filter.
        /// The Include values must match the project file's for Visual Studio to apply them.
        /// </summary>
        internal string CreateFilterFile(string projectName)
        {
            XDocument document = XDocument.Parse(Files.ProjectFiltersTemplate);
            XElement root = document.Root;

            // Source files
            this.AddFileToFilter(root, _buildConfigurator.SourceFiles, s_SourceFileInclude, s_SourceFilter);

            // Header files
            this.AddFileToFilter(root, _buildConfigurator.HeaderFiles, s_HeaderFileInclude, s_HeaderFilter);

            // create file in build folder
            string vcxprojFilter = Path.Combine(_buildConfigurator.BuildFolderLocation, string.Format(@"{0}.vcxproj.filters", projectName));
            AuthFile.WriteAllText(vcxprojFilter, document.ToString());
            return vcxprojFilter;
        }


        /// <summary>
        /// This method creates the document that matches a visual c++ project description.
        /// </summary>
        /// <returns> The name of the created project. </returns>
        internal string CreateProjectFile()
        {
            // Every element uses the MSBuild 2003 namespace. An element without it is not read as
            // part of the project.
            XElement root = new XElement(_defaultNamespace + "Project",
                new XAttribute("DefaultTargets", "Build"),
                new XAttribute("ToolsVersion", "4.0")); //4.0

            // add every configuration 
            this.AddProjectConfiguration(root);

            // import default 
            root.Add(new XElement(_defaultNamespace + "Import",
                new XAttribute("Project", @"$(VCTargetsPath)\Microsoft.Cpp.default.props")));

            // These properties sit between Cpp.default.props and Cpp.props so that Cpp.props picks
            // them up. TargetName gives the DLL the configurator's Filename.
            root.Add(new XElement(_defaultNamespace + "PropertyGroup",
                new XElement(_defaultNamespace + "ConfigurationType", "DynamicLibrary"),
                new XElement(_defaultNamespace + "UseOfMfc", "false"),
                new XElement(_defaultNamespace + "CharacterSet", "MultiByte"),
                new XElement(_defaultNamespace + "TargetName", this._buildConfigurator.Filename)));

            // The toolset is fixed to v140, so the selected Visual Studio has to provide that
            // toolset for the build to run.
            root.Add(new XElement(_defaultNamespace + "PropertyGroup",
                new XAttribute("Label", "Configuration"),
                new XElement(_defaultNamespace + "PlatformToolset", "v140")));

            root.Add(new XElement(_defaultNamespace + "Import",
                new XAttribute("Project", @"$(VCTargetsPath)\Microsoft.Cpp.props")));

            // add source and header files
            this.AddFileInclude(root, _buildConfigurator.SourceFiles, s_SourceFileInclude);
            this.AddFileInclude(root, _buildConfigurator.HeaderFiles, s_HeaderFileInclude);

            // import targets 
            root.Add(new XElement(_defaultNamespace + "Import",
                new XAttribute("Project", @"$(VCTargetsPath)\Microsoft.Cpp.Targets")));

            // add Settings for buid
            this.AddBuildSettings(root);

            // add document
            XDocument document = new XDocument(new XDeclaration("1.0", "UTF-8", "no"), root);
            // This is the bare name without extension, which callers use to name the filters file.
            string projectName = this._buildConfig.ComponentBuildName;
            AuthFile.WriteAllText(Path.Combine(_buildConfigurator.BuildFolderLocation, projectName + @".vcxproj"), document.ToString());

            return projectName;
        }


        /// <summary>
        /// This method puts child elements (Filter="Configurations") for a whole project in root element. 
        /// </summary>
        /// <param name="root"> A XML element to which the child elements are attached. </param>
        private void AddProjectConfiguration(XElement root)
        {
            // Both configurations use the same platform, so the project never mixes Win32 and x64
            // entries.
            root.Add(new XElement(_defaultNamespace + "ItemGroup",
                    //Configuration for VS IntelliSense
                    new XElement(_defaultNamespace + "ProjectConfiguration",
                    new XAttribute("Include", "Debug|" + this.PlatformName),
                    new XElement(_defaultNamespace + "Configuration", "Debug"),
                    new XElement(_defaultNamespace + "Platform", this.PlatformName)),
                    new XElement(_defaultNamespace + "ProjectConfiguration",
                    new XAttribute("Include", "Release|" + this.PlatformName),
                    new XElement(_defaultNamespace + "Configuration", "Release"),
                    new XElement(_defaultNamespace + "Platform", this.PlatformName))));
        }


        /// <summary>
        /// This method puts child elements (Include="SourceCode") for source and header files in root element. 
        /// </summary>
        /// <param name="root"> A XML element to which the child elements are attached. </param>
        /// <param name="files"> The list of source code files or header files. </param>
        private void AddFileInclude(XElement root, IEnumerable<string> files ,string elementType)
        {
            // The ItemGroup is added even when the list is empty.
            XElement container = new XElement(_defaultNamespace + "ItemGroup");
            root.Add(container);

            foreach (string buildFile in files)
            {
                // Paths are written as given. Relative paths resolve against the build folder,
                // where the project file lies.
                XElement include = new XElement(_defaultNamespace + elementType, new XAttribute("Include", buildFile));
                container.Add(include);
            }
        }

        private void AddFileToFilter(XElement root, IEnumerable<string> files, string elementType, string filter)
        {
            XElement container = new XElement(_defaultNamespace + "ItemGroup");
            root.Add(container);

            foreach (string buildFile in files)
            {
                XElement include = new XElement(_defaultNamespace + elementType, new XAttribute("Include", buildFile));
                include.Add(new XElement(_defaultNamespace + @"Filter", filter));
                container.Add(include);
            }
        }

        /// <summary>
        /// This method ahndles child elements (Filter="ItemDefinitionGroup") for definitions and includes in root element. It 
        /// includes the initialization of the complier and linker settings. 
        /// </summary>
        /// <param name="root"> A XML element to which the child elements are attached. </param>
        private void AddBuildSettings(XElement root)
        {

            // A single ItemDefinitionGroup without a Condition, so these settings apply to Debug
            // and Release alike.
            LStringBuilder projSetting = new LStringBuilder();

            XElement itemDefGrp = new XElement(_defaultNamespace + "ItemDefinitionGroup");
            XElement compilerTool = new XElement(_defaultNamespace + "ClCompile");
            XElement linkerTool = new XElement(_defaultNamespace + "Link");

            projSetting.Clear();

            // definitions
            foreach (var def in _buildConfigurator.Defines)
            {
                // A define with an empty value is written bare: {A:1, B:""} gives
                // A=1;B;%(PreprocessorDefinitions).
                if (!string.IsNullOrEmpty(def.Value))
                    projSetting.AppendFormat("{0}={1};", def.Key, def.Value);
                else
                    projSetting.AppendFormat("{0};", def.Key);
            }
            // The %(...) reference appends the inherited values, so defaults from the imported
            // props are kept.
            projSetting.Append("%(PreprocessorDefinitions)");
            XElement definitions = new XElement(_defaultNamespace + "PreprocessorDefinitions", projSetting.ToString());
            projSetting.Clear();

            // includes
            foreach (string inc in _buildConfigurator.IncludePaths)
            {
                projSetting.AppendFormat("{0};", inc);
            }
            projSetting.Append("%(AdditionalIncludeDirectories)");
            XElement includePaths = new XElement(_defaultNamespace + @"AdditionalIncludeDirectories", projSetting.ToString());
            projSetting.Clear();

            // linker paths
            foreach (string path in _buildConfigurator.LibraryPaths)
            {
                projSetting.AppendFormat("{0};", path);
            }
            projSetting.Append("%(AdditionalLibraryDirectories)");
            XElement libraryPaths = new XElement(_defaultNamespace + "AdditionalLibraryDirectories", projSetting.ToString());
            linkerTool.Add(libraryPaths);
            projSetting.Clear();

            // libs
            foreach (string item in _buildConfigurator.Libraries)
            {
                projSetting.AppendFormat("{0};", item);
            }
            projSetting.Append("%(AdditionalDependencies)");
            XElement additionalDependencies = new XElement(_defaultNamespace + "AdditionalDependencies", projSetting.ToString());
            linkerTool.Add(additionalDependencies);

            // Debug Information
            XElement generateDebugInformation = new XElement(_defaultNamespace + "GenerateDebugInformation", true);
            linkerTool.Add(generateDebugInformation);

            // debug file
            XElement pdbFile = new XElement(_defaultNamespace + "ProgramDatabaseFile", string.Format("$(TargetDir){0}.pdb",this._buildConfigurator.Filename));
            // The PDB takes the Filename and goes into the target folder, so Foo.pdb lands beside
            // Foo.dll.
            linkerTool.Add(pdbFile);
         
            // dd compiler tool
            compilerTool.Add(definitions);
            compilerTool.Add(includePaths);

            // Objects go into subfolders that mirror each source's relative directory, so
            // same-named sources in different folders get separate .obj files.
            compilerTool.Add(new XElement(_defaultNamespace + "ObjectFileName", @"$(IntDir)/%(RelativeDir)/"));
            compilerTool.Add(new XElement(_defaultNamespace + "WarningLevel", "Level3"));

            itemDefGrp.Add(compilerTool);
            itemDefGrp.Add(linkerTool);
            root.Add(itemDefGrp);
        }


        private static XNamespace _defaultNamespace = XNamespace.Get(@"http://schemas.microsoft.com/developer/msbuild/2003");

        private static readonly string s_SourceFileInclude = "ClCompile";
        private static readonly string s_HeaderFileInclude = "ClInclude";
        private static readonly string s_SourceFilter = @"Source Files";
        private static readonly string s_HeaderFilter = @"Header Files";


    }
}
