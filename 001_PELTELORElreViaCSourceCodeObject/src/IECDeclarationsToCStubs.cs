namespace PELTELOR.ElreVia.CSourceCodeObject
{
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.CSourceComponentBuilder;
    using PELTELOR.ElreVia.SharpedClang;
    using Utilities;
    using PELTELOR.ElreVia.CSourceCodeObject.Commands;
    using PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// IECDeclarationsToCStubs generates and adds the C 'stub' functions (see below) for all declared IEC functions of a component
    /// </summary>
    /// <remarks>
    /// A stub function is an empty function only containing the declaration.
    /// The stub functions are added to the object iec_external.c and will update old versions of the file and its contents.
    /// The generated C declarations are written to the object iec_external.h.
    /// </remarks>
    internal class IECDeclarationsToCStubs
    {
        #region Static Constant/Readonly Members

        /// <summary>
        /// FindSourceObject matches these names against the component's direct children with an
        /// exact, case-sensitive comparison.
        /// </summary>
        internal static readonly string s_IecStubsHeaderObjName = "iec_external.h";

        internal static readonly string s_IecStubsObjName = "iec_external.c";

        /// <summary>
        /// The marker must be a whole line of its own, with no extra whitespace, for the parser
        /// states to switch. Finding it inside a longer line is enough to choose the parsing
        /// branch, but not to switch state.
        /// </summary>
        private static readonly string s_IncludeSectionStartMarker = "/** INCLUDE SECTION BEGIN **/";

        private static readonly string s_IncludeSectionEndMarker = "/** INCLUDE SECTION END **/";

        #endregion

        #region Properties

        private ICSourceComponentBuilder TargetBuilder { get; set; }

        private ComponentBuilding.BuildConfigurator BuildConfigurator { get; set; }

        #endregion

        #region Internal Static Methods

        /// <summary>
        /// Gives "&lt;folder name&gt;\iec_external.h" with a backslash, for example
        /// "Ext\iec_external.h" for a folder named Ext.
        /// </summary>
        internal static string GetIecStubsHeaderFullname(CSourceComponentObject component)
        {
            IPSNode2 folder = ComponentObjectUtilities.GetFolder(component.ExtensionsFolder);
            return string.Format("{0}\\{1}", folder.GetName(false), s_IecStubsHeaderObjName);
        }

        #endregion

        #region Internal Constructors

        internal IECDeclarationsToCStubs()
        {
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Creates the Ief Stub source code file and if necessary the prototype header file and fill it with all required C-stub generated functions
        /// </summary>
        /// <param name="component">The component from which the C stub functions should be generatet</param>
        /// <param name="pous">The pous of the component</param>
        internal void CreateCStubs(CSourceComponentObject component, IList<Guid> pous)
        {
            // The steps run in order. First the header object gets the newly generated
            // declarations. Then the existing .c text gets its include section rebuilt. Last,
            // stubs are appended only for functions the .c text does not yet contain. Existing
            // function bodies are kept.
            IMetaObject metaObj = null;
            CSourceCodeObject csObj = null;
            Guid internalCCodeDocument = Guid.Empty;

            TargetBuilder = Common.GetComponentBuilderInstance(APEnvironment.Engine.Projects.PrimaryProject.Handle,
                component.MetaObject.ObjectGuid);

            // The work folder is deleted only at the end of a run that completes.
            TemporaryWorkFolder folder = new TemporaryWorkFolder(BuildFolderExtensions.s_SourceProcessing);
            ComponentBuilder compBuilder = new ComponentBuilder(component, folder);
            BuildConfigurator = compBuilder.BuildConfigurator;
            IPSNode2 folderIecDecl = ComponentObjectUtilities.GetFolder(component.ExtensionsFolder);

            if (folderIecDecl == null)
            {
                throw new ApplicationException("Folder for declaration of the IEC Interface could not be found");
            }

            // extract all IEC declared functions and create all the C-declarations required to create the Iecstubs source-code and header file
            string stubCodeFile = string.Empty;
            string outputHeaderFile = string.Empty;
            // stubCodeFile is the path of the newly generated C declarations, which clang parses below.
            // outputHeaderFile holds the text copied into iec_external.h.
            compBuilder.DumpCStubsToFile(pous, out stubCodeFile, out outputHeaderFile);
            if (string.IsNullOrEmpty(stubCodeFile) || string.IsNullOrEmpty(outputHeaderFile))
            {
                throw new ApplicationException("Creating C stub functions failed");
            }

            // read all generated C-declarations from file
            string sText = AuthFile.ReadAllText(outputHeaderFile, Encoding.UTF8);

            // search the c header file 'Export' object and set or create its content
            internalCCodeDocument = FindSourceObject(component.MetaObject.ObjectGuid, s_IecStubsHeaderObjName);
            // Only a newly created header object gets IgnoreForExport. An existing one keeps its
            // flags and has only its text replaced.
            if (internalCCodeDocument == Guid.Empty)
            {
                ComponentObjectUtilities.AddObjectToFolder(new CSourceCodeObject()
                {
                    TextDocument = { Text = sText },
                    IgnoreForExport = true
                },
                s_IecStubsHeaderObjName, folderIecDecl);
            }
            else
            {
                metaObj = APEnvironment.ObjectMgr.GetObjectToModify(APEnvironment.Engine.Projects.PrimaryProject.Handle, internalCCodeDocument);
                csObj = metaObj.Object as CSourceCodeObject;
                if (csObj != null)
                {
                    csObj.TextDocument.Text = sText;
                }
                APEnvironment.ObjectMgr.SetObject(metaObj, true, null);
            }

            // get the current export source code content
            string sourceCode = string.Empty;
            // From here internalCCodeDocument refers to the .c object, and the create-or-update
            // choice further down relies on that.
            internalCCodeDocument = FindSourceObject(component.MetaObject.ObjectGuid, s_IecStubsObjName);
            if (internalCCodeDocument != Guid.Empty)
            {
                metaObj = APEnvironment.ObjectMgr.GetObjectToModify(APEnvironment.Engine.Projects.PrimaryProject.Handle, internalCCodeDocument);
                csObj = metaObj.Object as CSourceCodeObject;
                if (csObj != null)
                {
                    // When no .c object exists, sourceCode stays empty and the new file holds only
                    // the include section and the stubs.
                    sourceCode = csObj.Text;
                }
            }

            // add required header includes of the current header file to the souce code if thy doesn't already exist
            LStringBuilder sb = AddRequiredHeaderIncludes(sourceCode);

            // write the current content of the stubs file to a file in the build folder
            string currentStubsFile = Path.Combine(compBuilder.BuildConfigurator.BuildFolderLocation, string.Format("Current_{0}", Path.GetFileName(stubCodeFile)));
            // The merged text is written to disk so clang can parse it as a file. A stubCodeFile of
            // "...\stubs.c" gives "Current_stubs.c" in the build folder.
            AuthFile.WriteAllText(currentStubsFile, sb.ToString(), Common.UTF8WithoutBom);

            // create a clang based c source code parser and add the parsed function prototypes from the current 'Export' source code to the lists
            Clang clang = new Clang();
            // The include paths and defines of the build let clang resolve the headers that the
            // include section names and see the code as the build does.
            clang.IncludePaths = compBuilder.BuildConfigurator._IncludePaths;
            clang.Defines = compBuilder.BuildConfigurator._Defines;

            LList<SharpedClang.CFunctionDeclaration> funcsCurrent = new LList<SharpedClang.CFunctionDeclaration>();
            LList<SharpedClang.CFunctionDeclaration> funcsNew = new LList<SharpedClang.CFunctionDeclaration>();

            funcsCurrent.AddRange(clang.getAllFunctions(currentStubsFile));
            funcsNew.AddRange(clang.getAllFunctions(stubCodeFile));

            // generate stub functions for missing C-source code entries which are needed to export all IEC function declarations
            foreach (SharpedClang.CFunctionDeclaration m in funcsNew.Except(funcsCurrent, new CFunctionEqualityComparer()))
            {
                // Declarations are compared by name only, so an existing stub whose parameter type
                // differs is neither regenerated nor altered.
                string sFunctionName = m.Function;
                // Each stub takes exactly one pointer, typed after the first parameter of the
                // declaration, so the declaration needs at least one parameter.
                string sParamType = m.Parameters[0].TypeInfo.TypeInfo.OriginalTypeName;
                // Function "foo" with parameter type "foo_struct" gives "void CDECL CDECL_EXT
                // foo(foo_struct *p)" with an empty body. The doubled braces are format escapes.
                sb.AppendFormat("\nvoid CDECL CDECL_EXT {0}({1} *p)\n{{\n\n}}", sFunctionName, sParamType);
            }

            // No .c object was found, so a new one is created without IgnoreForExport, unlike the
            // header.
            if (internalCCodeDocument == Guid.Empty)
            {
                ComponentObjectUtilities.AddObjectToFolder(new CSourceCodeObject()
                {
                    TextDocument = { Text = sb.ToString() }
                },
                s_IecStubsObjName, folderIecDecl);
            }
            else
            {
                csObj.TextDocument.Text = sb.ToString();
                APEnvironment.ObjectMgr.SetObject(metaObj, true, null);
            }

            folder.Delete();
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Returns the first direct child of parentObj that is a C source object with exactly this
        /// name. Returns Guid.Empty if the parent or such a child is not found.
        /// </summary>
        private Guid FindSourceObject(Guid parentObj, string objectName)
        {
            int projectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(projectHandle, parentObj);

            if (stub == null)
            {
                return Guid.Empty;
            }

            foreach (Guid subGuid in stub.SubObjectGuids)
            {
                IMetaObjectStub subStub = APEnvironment.ObjectMgr.GetMetaObjectStub(projectHandle, subGuid);
                if (typeof(ICSourceCodeObject).IsAssignableFrom(subStub.ObjectType) &&
                    subStub.Name.Equals(objectName))
                {
                    return subStub.ObjectGuid;
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// With a start marker present, lines up to and including it are copied, the generated
        /// includes take the place of the old section content, and text after the end marker is
        /// kept. Without a marker, a new section is put in front of the whole text.
        /// </summary>
        private LStringBuilder AddRequiredHeaderIncludes(string sourceCode)
        {
            bool bAlreadyContainsMarker = (sourceCode.IndexOf(s_IncludeSectionStartMarker) > -1);

            // Source code to be put into the file with the include section
            LStringBuilder sb = new LStringBuilder();

            // while there are already included stub functions go on reading/parsing the source comntent
            if (bAlreadyContainsMarker)
            {
                using (StringReader sr = new StringReader(sourceCode))
                {
                    HeaderParserState enumHeaderParserState = HeaderParserState.StartMarkSearch;
                    string stLine;
                    bool bBreak = false;

                    // follow/copy/add the required content to the new source content
                    while (((stLine = sr.ReadLine()) != null) && bBreak == false)
                    {
                        switch (enumHeaderParserState)
                        {
                            // start - copy the first contents to the new source content
                            case HeaderParserState.StartMarkSearch:

                                sb.AppendLine(stLine);

                                // check if the current line contains the marker for the include section
                                if (stLine == s_IncludeSectionStartMarker)
                                {
                                    // go on to the next parser state -> add the includes for the current modul/component
                                    enumHeaderParserState = HeaderParserState.IncludeAddition;
                                }

                                break;

                            // add the current including of the current modul/component to the content
                            case HeaderParserState.IncludeAddition:
                                // The includes are written when the line after the start marker is
                                // read, so they directly follow the marker; that line may be the end marker.
                                foreach (var stIncludeFile in IncludeFiles())
                                {
                                    sb.AppendFormat("#include \"{0}\"\n", stIncludeFile);
                                }

                                // goto the next step -> find the end marker
                                enumHeaderParserState = HeaderParserState.EndMarkSearch;

                                goto case HeaderParserState.EndMarkSearch;

                            // search the last include marker line and add as well
                            case HeaderParserState.EndMarkSearch:
                                // Lines before the end marker are not copied. Only the marker
                                // itself is written.
                                if (stLine == s_IncludeSectionEndMarker)
                                {
                                    sb.AppendLine(s_IncludeSectionEndMarker);
                                    enumHeaderParserState = HeaderParserState.FinishFile;
                                }
                                break;

                            // add the remaining content to the source content and go into a final state
                            case HeaderParserState.FinishFile:
                                sb.AppendLine(stLine);
                                sb.Append(sr.ReadToEnd());
                                bBreak = true;
                                break;
                        }
                    }
                }
            }

            // add the include marker beginning to the body if necessary
            // when no markers are included yet in the source content
            else
            {
                // add the marker for the beginning include section
                sb.AppendLine(s_IncludeSectionStartMarker);

                // for the time being insert the fixed include file string for the current modul/component
                foreach (var stIncludeFile in IncludeFiles())
                {
                    sb.AppendFormat("#include \"{0}\"\n", stIncludeFile);
                }

                // add the marker for the end include section
                sb.AppendLine(s_IncludeSectionEndMarker);

                // add the body to the adjusted one
                sb.Append(sourceCode);
            }

            return sb;
        }

        /// <summary>
        /// Files that are automatically added to the include section.
        /// </summary>
        /// <returns>A list of include file names.</returns>
        private string[] IncludeFiles()
        {
            // The list order is the order of the #include lines. An InternalObjectName of "Foo"
            // gives "FooDep.h". iec_external.h holds the generated declarations.
            LList<string> list = new LList<string>();
            list.Add("CmpStd.h");
            list.Add("CmpItf.h");
            list.Add("CmpErrors.h");
            list.Add(BuildConfigurator.InternalObjectName + "Dep.h");
            list.Add(s_IecStubsHeaderObjName);
            return list.ToArray();
        }

        #endregion

        #region Private Types

        /// <summary>
        /// Transitions are set by hand, StartMarkSearch to IncludeAddition to EndMarkSearch to
        /// FinishFile, so the declaration order has no effect.
        /// </summary>
        private enum HeaderParserState
        {
            StartMarkSearch,
            EndMarkSearch,
            IncludeAddition,
            FinishFile
        }

        #endregion
    }
}
