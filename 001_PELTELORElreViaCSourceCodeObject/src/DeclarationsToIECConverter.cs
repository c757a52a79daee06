/*
 * Turns C function declarations that clang finds in the selected C source objects into IEC objects
 * in the project. Each chosen function becomes a POU holding an ST wrapper declaration, and each
 * struct, union or enum those functions use becomes a DUT. DeclarationsToIECConverter runs the
 * parse, lets the user pick functions in a dialog, then builds declaration text and adds the
 * objects inside one undo compound action with a progress display. Building the text of a
 * signature creates the DUTs for its record and enum types as a side effect. POUNameProvider
 * supplies the object names. Before any object is added, it removes older objects carrying the
 * same external C name so their names and POU implementations can be reused.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceComponentBuilder;
using PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding;
using PELTELOR.ElreVia.CSourceCodeObject.Dialogs;
using PELTELOR.ElreVia.CSourceCodeObject.Models;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.ImplementationObject;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.CSourceComponentBuilder;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.SharpedClang;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.CSourceCodeObject.Commands;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.POUObject;
using PELTELOR.ElreVia.DUTObject;
#endregion

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// Holds the state of one import: the DUT names already created, the name provider and the
    /// target builder. ParseAndExportFunctions is the entry point and must run first, because it
    /// sets TargetBuilder, which the scalar and enum conversions read.
    /// </summary>
    class DeclarationsToIECConverter
    {
        /// <summary>
        /// Appended to the C function name to form the wrapper's external name attribute, so a C
        /// function foo gets the external name foo_CExt.
        /// </summary>
        internal static readonly string s_FunctionPostFix = "_CExt";

        private ITypeInfo4 _iecTypeInfo;
        /// <summary>
        /// Set at the start of ParseAndExportFunctions. Its BuildConfig decides how scalar C types
        /// and enum base types map to IEC types.
        /// </summary>
        private ICSourceComponentBuilder TargetBuilder { get; set; }
        /// <summary>
        /// Set only while CreateExternalDeclObjects runs inside ParseAndExportFunctions; the
        /// finally block there finishes it and sets it back to null.
        /// </summary>
        private IProgressCallback2 _progressCb;
        private POUNameProvider _nameProvider;

        private Guid _cmpObjectGuid = Guid.Empty;
        /// <summary>
        /// Collects the parsed functions per containing file and records which of them the dialog
        /// selected.
        /// </summary>
        private FunctionImportModel _model = new FunctionImportModel();
        /// <summary>
        /// Unique DUT names already created by this converter, so a struct or enum used by several
        /// parameters or functions becomes only one DUT.
        /// </summary>
        private LHashSet<string> _dutCreated = new LHashSet<string>();


        internal DeclarationsToIECConverter(Guid cmpObjGuid)
        {
            _iecTypeInfo = ((ILanguageModelManager21)APEnvironment.LanguageModelMgr).TypeInfo as ITypeInfo4;
            _cmpObjectGuid = cmpObjGuid;
            _nameProvider = new POUNameProvider(_cmpObjectGuid);
        }

        internal void ParseAndExportFunctions()
        {
            // Must be set before any declaration text is built, because enum and scalar conversion
            // read TargetBuilder.BuildConfig.
            TargetBuilder = Common.GetComponentBuilderInstance(APEnvironment.Engine.Projects.PrimaryProject.Handle, _cmpObjectGuid);
            
            if (RunClangParser())
            {
                if (_model.HasFunctions)
                {
                    // let the user choose the function to import from the C interface.
                    IList<CFunctionDeclaration> chosenFunctions = ChooseFunctions();
                    // The compound action groups the removals done by CreateIndex and all the
                    // additions, so the user can undo the import as one step. It is begun only
                    // when the project yields an undo manager.
                    IUndoManager iUndo = null;
                    IProject project = APEnvironment.Engine.Projects.PrimaryProject;
                    if (project != null)
                    {
                        iUndo = APEnvironment.ObjectMgr.GetUndoManager(project.Handle);
                        if (iUndo != null) { iUndo.BeginCompoundAction(Strings.CompoundActIECItf); }
                    }
                    // Create the POU offline
                    _progressCb = (IProgressCallback2)APEnvironment.Engine.StartLengthyOperation();
                    // If the dialog was cancelled the list is empty, so no POU is created, though
                    // the export folder is still looked up.
                    try
                    {
                        CreateExternalDeclObjects(chosenFunctions);
                    }
                    finally
                    {
                        // Runs even when creation throws, for example when no export folder is
                        // found, so the progress display is closed and the compound action does
                        // not stay open.
                        _progressCb.Finish();
                        _progressCb = null;

                        if (iUndo != null && iUndo.InCompoundAction)
                        {
                            iUndo.EndCompoundAction();
                        }
                    }
                }
                else
                {
                    APEnvironment.MessageService.Information(Strings.Info_NoFunctionsFoundForImport, "Info_NoFunctionsFoundForImport");
                    return;
                }
            }
            else
            {
                APEnvironment.MessageService.Error(Strings.Error_ParsingCHeader, "Error_ParsingCHeader");
            }
        }

        /// <summary>
        /// Exports the component's sources to a temporary folder and runs clang on each selected C
        /// source object with the component's include paths and defines. It reports clang
        /// diagnostics to the message storage and adds the found functions to _model, grouped by
        /// file.
        /// </summary>
        private bool RunClangParser()
        {
            bool parseSuccess = true;
            IMetaObject readableComponentObject = APEnvironment.ObjectMgr.GetObjectToRead(APEnvironment.Engine.Projects.PrimaryProject.Handle, _cmpObjectGuid);
                
            // We clear all old messages, because, in a special case, we cannot see the updated messages
            // Especially if the user has opened two different components
            APEnvironment.MessageStorage.ClearMessages(CComponentMessageCategory.Singleton);
            
            TemporaryWorkFolder buildFolder = new TemporaryWorkFolder(BuildFolderExtensions.s_SourceProcessing);
            
            // ExportForCheck writes the sources into buildFolder; GetFilePath below maps each
            // project node to its exported file, which is what clang reads.
            ComponentBuilder builder = new ComponentBuilder((CSourceComponentObject)readableComponentObject.Object, buildFolder);
            builder.ExportForCheck();
            // now call the clang api 
            Clang clang = new Clang();
            clang.IncludePaths = builder.BuildConfigurator._IncludePaths;
            clang.Defines = builder.BuildConfigurator._Defines;
            
            IProject project = APEnvironment.Engine.Projects.PrimaryProject;
            if (project != null)
            {
                // We have to get files out of the select SourceView nodes
                // so the Objectmanager is used.
                IProjectStructure projectStructure = APEnvironment.ObjectMgr.GetProjectStructure(project.Handle);
                // Only the nodes selected in the project view are parsed, and only those whose
                // object type is a C source code object.
                ISVNode[] iSVSelects = project.SelectedSVNodes;
                LList<CFunctionDeclaration> foundFunctions = new LList<CFunctionDeclaration>();
                // Iterate over all nodes
                foreach (ISVNode node in iSVSelects)
                {
                    // For each CSource, clang must be called
                    if (typeof(ICSourceCodeObject).IsAssignableFrom(node.ObjectType))
                    {
                        IPSNode2 psNode = projectStructure.FindNode(node.ObjectGuid, true) as IPSNode2;
                        string fileName = builder.GetFilePath(psNode);
                        IList<CDiagnostic> clangDiagnostics = clang.getAllDiagnostics(fileName);
                        if (clangDiagnostics.Count > 0)
                        {
                            // Diagnostics are reported even when the same file still yields
                            // functions.
                            OutputDiagnostics(clangDiagnostics, node.GetMetaObjectStub());
                        }
                        IList<CFunctionDeclaration> groupFunctions = clang.getAllFunctions(fileName);
                        if (groupFunctions.Count > 0)
                        {
                            foundFunctions.AddRange(groupFunctions);
                        }
                    }
                }

                // Only choose functions that has not been found earlier.
                IEnumerable<LList<CFunctionDeclaration>> grouped = from f in foundFunctions
                                                                   group f by f.ContainingFile into funcGroup
                                                                   select funcGroup.ToLList();
                // The same file can be reported by more than one parsed source, such as a header
                // included by two C files. Grouping by ContainingFile and applying Distinct with
                // CFunctionEqualityComparer keeps each declaration once per file, by that
                // comparer's idea of equality.
                foreach (LList<CFunctionDeclaration> group in grouped.ToLList())
                {
                    if (group.Count > 0)
                    {
                        _model.AddFunctionsFromFile(group[0].ContainingFile, group.Distinct(new CFunctionEqualityComparer()).ToLList());
                    }
                }
            }

            // The exported sources are needed only for the clang calls above.
            buildFolder.Delete();
            
            return parseSuccess;
        }

        /// <summary>
        /// Returns the functions checked in the dialog, or an empty list when the dialog closes
        /// with anything but OK.
        /// </summary>
        private IList<CFunctionDeclaration> ChooseFunctions()
        {
            LList<CFunctionDeclaration> functionsToExport = new LList<CFunctionDeclaration>();
            using FunctionImportChoice dlg = new FunctionImportChoice();
            dlg.Initialize(_model);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                functionsToExport = _model.GetSelectedFunctions();
            }
            return functionsToExport;
        }

        private void OutputDiagnostics(IList<CDiagnostic> diagnostics, IMetaObjectStub mos)
        {
            int projectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            foreach (CDiagnostic diag in diagnostics)
            {
                Guid uuid = Guid.Empty;
                // A diagnostic is tied to the source object when its file name matches the object
                // name or it has no file; otherwise its Guid stays empty. For example, object
                // main.c matches a diagnostic for build/main.c through Path.GetFileName.
                if (mos.Name == Path.GetFileName(diag.File) || string.IsNullOrEmpty(diag.File))
                {
                    uuid = mos.ObjectGuid;
                }
                APEnvironment.MessageStorage.AddMessage(CComponentMessageCategory.Singleton, new DiagnosticMessage(diag, projectHandle, uuid));
            }
        }

        /// <summary>
        /// For each function this builds the wrapper declaration and creates a POU from it, reusing
        /// the implementation of a removed older POU. It then adds the POU to the export folder and
        /// marks it external with its C name.
        /// </summary>
        private void CreateExternalDeclObjects(IList<CFunctionDeclaration> functions)
        {
            int projectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            IObjectFactory pouFactory = APEnvironment.CreatePOUObjectFactory();
            IPSNode2 folderForPOU = GetRootFolderForExport();
            // A missing folder throws before any object is created; the caller's finally still
            // closes the progress display and the undo action.
            if (folderForPOU == null)
            {
                throw new ApplicationException("Folder for declaration of the IEC Interface could not be found");
            }
            // Must run before the loop. It removes older objects with the same external C name and
            // fills the name table that GetUniqueName(cdecl) reads; a function not indexed there
            // has no name entry.
            _nameProvider.CreateIndex(functions);
            _progressCb.NextTask(Strings.CreatingIECInterface, functions.Count, string.Empty);
            foreach (CFunctionDeclaration cdecl in functions)
            {
                _progressCb.TaskProgress(cdecl.Function);
                string uniqueName = _nameProvider.GetUniqueName(cdecl);
                // POU properties
                string[] pouProps = new string[5];
                // The factory reads the slots by position: 0 and 1 hold an empty Guid string and
                // the ST implementation factory, 3 the declaration text; slot 2 stays null.
                pouProps[0] = Guid.Empty.ToString();
                pouProps[1] = Common.STImplementationObjectFactory.ToString();
                // Building this text may also create DUTs for the record and enum types in the
                // signature, before the POU itself exists.
                pouProps[3] = FunctionInterfaceText(cdecl, uniqueName);
                pouProps[4] = "4";
                // create POU
                IPOUObject tempPOU = (IPOUObject)pouFactory.Create(pouProps);
                // if POU already existed and was deleted, reuse its implementation
                IImplementationObject impl;
                // The preserved implementation comes from the POU that CreateIndex removed for the
                // same C function, so its code carries over into the new POU. A new function, or a
                // removed DUT, gives none.
                if (_nameProvider.GetPreservedImplementation(uniqueName, out impl))
                {
                    tempPOU.Implementation = impl;
                }
                // General object properties
                try
                {
                    // Each function has its own try, so a failure for one is reported and the loop
                    // goes on with the next.
                    Guid pouGuid = ComponentObjectUtilities.AddObjectToFolder(tempPOU, uniqueName, folderForPOU);
                    // Now add the build properties and the attributes to the POU
                    IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToModify(projectHandle, pouGuid);
                    IBuildProperty2 buildProperty = metaObject.GetProperty(APEnvironment.BuildPropertyTypeGuid) as IBuildProperty2;
                    // The build property is created only if the new object lacks one; External and
                    // LinkAlways are set in both cases.
                    if (buildProperty == null)
                    {
                        buildProperty = APEnvironment.CreateBuildProperty();
                        metaObject.AddProperty(buildProperty);
                    }
                    buildProperty.External = true;
                    buildProperty.LinkAlways = true;

                    // the name of the function in code must be 'external to the library' 
                    ExternalCObjectProperty externalProperty = new ExternalCObjectProperty(cdecl.Function);
                    // This stored C function name is what RemoveExistingPOU compares on the next
                    // import to find and replace this POU.
                    metaObject.AddProperty(externalProperty);
                    APEnvironment.ObjectMgr.SetObject(metaObject, true, null);
                }
                catch (Exception ex)
                {
                    APEnvironment.MessageService.Error(ex.Message, "CreateCSourceObjectError", ex);
                }
            }
        }

        /// <summary>
        /// Creates a DUT for a struct, union or enum once per unique name, places it in the
        /// component's interface folder and marks it with its C type name.
        /// </summary>
        private void CreateStructDeclaration(CTypeInfo typeInfo)
        {
            int projectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            IObjectFactory dutFactory = APEnvironment.CreateDUTObjectFactory();
            CSourceComponentObject cmpObject = (CSourceComponentObject)APEnvironment.ObjectMgr.GetObjectToRead(projectHandle, _cmpObjectGuid).Object;
            IPSNode2 folderForPOU = ComponentObjectUtilities.GetFolder(cmpObject.InterfaceFolder);
            if (folderForPOU == null)
            {
                throw new ApplicationException("Folder for declaration of the IEC Interface could not be found");
            }
            // GetUniqueName caches by IEC type name, so the later call in ConvertComplexTypeToIEC
            // returns this same name without removing anything again.
            string uniqueName = _nameProvider.GetUniqueName(typeInfo);
            // Already created during this converter's run, so the caller only needs the name.
            if (_dutCreated.Contains(uniqueName))
            {
                return;
            }
            _dutCreated.Add(uniqueName);
            // Callers pass only record or enum types, so a type that is not a record is written as
            // an enum.
            string dutContents = typeInfo.IsRecord ? StructInterfaceText(typeInfo, uniqueName) : EnumInterfaceText(typeInfo, uniqueName);
            // POU properties
            string[] dutProps = new string[2];
            // Slot 0 holds an empty Guid string and slot 1 the declaration text.
            dutProps[0] = Guid.Empty.ToString();
            dutProps[1] = dutContents;
            // create POU
            IDUTObject tempDUT = (IDUTObject)dutFactory.Create(dutProps);
            // General object properties
            try
            {
                Guid dutGuid = ComponentObjectUtilities.AddObjectToFolder(tempDUT, uniqueName, folderForPOU);
                // Now add the build properties and the attributes to the POU
                IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToModify(projectHandle, dutGuid);
                
                // the name of the function in code must be 'external to the library' 
                ExternalCObjectProperty externalProperty = new ExternalCObjectProperty(typeInfo.TypeName);
                // On a later import, RemoveExistingPOU matches this C type name to remove the DUT
                // and reuse its name.
                metaObject.AddProperty(externalProperty);
                APEnvironment.ObjectMgr.SetObject(metaObject, true, null);
            }
            catch (Exception ex)
            {
                APEnvironment.MessageService.Error(ex.Message, "CreateCSourceObjectError", ex);
            }
        }

        /// <summary>
        /// Creates an IEC-wrapper for a native function. The IEC-wrapper can then be called from ST-Code and results in a call to the native function.
        /// </summary>
        private string FunctionInterfaceText(CFunctionDeclaration cdecl, string iecName)
        {
            // For void foo(int a) named foo, the text is two attribute lines carrying foo and
            // foo_CExt, then FUNCTION foo, a VAR_INPUT block with one line for a, END_VAR and an
            // empty VAR block.
            LStringBuilder result = new LStringBuilder();
            result.AppendFormat("{{attribute '{0}' := '{1}'}}\n",
                RTSExportAttributes.ATTRIBUTE_C_SOURCE_EXPORT, cdecl.Function);
            result.AppendFormat("{{attribute '{0}' := '{1}'}}\n",
                CompileAttributes.ATTRIBUTE_EXTERNAL_NAME, cdecl.Function + s_FunctionPostFix);
            // A void function is written without a result type. Any other function gets " : " and
            // its converted return type, and that conversion may itself create a DUT.
            if (cdecl.ReturnsVoid) // the needed result type for function calls
                result.AppendFormat("FUNCTION {0}\n",
                    iecName);
            else
            {
                result.AppendFormat("FUNCTION {0} : ", iecName);
                ConvertComplexTypeToIEC(result, cdecl.ReturnType);
                result.AppendLine();
            }
            // create the signature
            result.AppendLine("VAR_INPUT");
            // Now iterate over the members
            CreateVarDeclarationList(cdecl.Parameters, result);
            result.AppendLine("END_VAR\nVAR\nEND_VAR");
            return result.ToString();
        }

        /// <summary>
        /// Writes a STRUCT or UNION type whose attribute carries the C spelling of the type,
        /// followed by one line per record member.
        /// </summary>
        private string StructInterfaceText(CTypeInfo typeInfo, string iecTypeName)
        {
            LStringBuilder result = new LStringBuilder();
            string typeOfStruct = string.Empty;
            if (typeInfo.IsStruct)
            {
                typeOfStruct = "STRUCT";
            }
            else if (typeInfo.IsUnion)
            {
                typeOfStruct = "UNION";
            }
            string nameForTypeOrMember = typeInfo.TypeName;
            // Without a usable typedef, the C name needs its keyword: a struct tagged point is
            // written as 'struct point' in the attribute, while the IEC type keeps iecTypeName.
            if (!typeInfo.UseTypedefName) { nameForTypeOrMember = typeOfStruct.ToLowerInvariant() + " " + nameForTypeOrMember; }
            result.AppendFormat("{{attribute '{0}' := '{1}'}}\n", RTSExportAttributes.ATTRIBUTE_C_SOURCE_EXPORT, nameForTypeOrMember);
            result.AppendFormat("TYPE {0} :\n{1}\n", iecTypeName, typeOfStruct);
            // Now iterate over the members
            CreateVarDeclarationList(typeInfo.RecordMembers, result);
            // Ends with END_STRUCT or END_UNION to match the keyword opened above.
            result.AppendFormat("END_{0}\nEND_TYPE\n", typeOfStruct);
            return result.ToString();
        }

        private string EnumInterfaceText(CTypeInfo typeInfo, string iecTypeName)
        {
            LStringBuilder result = new LStringBuilder();
            string nameForTypeOrMember = typeInfo.TypeName;
            if (!typeInfo.UseTypedefName) { nameForTypeOrMember = "enum " + nameForTypeOrMember; }
            result.AppendFormat("{{attribute '{0}' := '{1}'}}\n", RTSExportAttributes.ATTRIBUTE_C_SOURCE_EXPORT, nameForTypeOrMember);
            result.AppendFormat("TYPE {0} :\n(", iecTypeName);
            // The signedness of the underlying C type decides whether each member prints its
            // SignedConstant or its UnsignedConstant.
            CreateEnumList(typeInfo.EnumMembers, typeInfo.TypeInfo.IsSigned(TargetBuilder.BuildConfig, _iecTypeInfo), result);
            // The IEC base type follows the closing parenthesis, giving TYPE name : ( members )
            // base; END_TYPE.
            result.AppendFormat(") {0};\nEND_TYPE\n", typeInfo.TypeInfo.ToIECType(TargetBuilder.BuildConfig, _iecTypeInfo));
            return result.ToString();
        }

        /// <summary>
        /// Writes one tab-indented line per variable with its converted type; this serves both
        /// function parameters and record members.
        /// </summary>
        private void CreateVarDeclarationList(IList<CVariableDeclaration> varList, LStringBuilder result)
        {
            foreach (CVariableDeclaration varDecl in varList)
            {
                string convertedName = varDecl.IECVariableName();
                // An unnamed variable gets param plus its list position, so an unnamed third
                // parameter becomes param2. IndexOf returns the first equal entry, so the number
                // follows the list's equality.
                if (string.IsNullOrWhiteSpace(convertedName)) { convertedName = string.Format("param{0}", varList.IndexOf(varDecl)); }
                result.AppendFormat("\t{0} : ", convertedName);
                ConvertComplexTypeToIEC(result, varDecl.TypeInfo);
                result.AppendLine(";");
            }
        }

        private void CreateEnumList(IList<CEnumMember> memberList, bool bSignedEnum, LStringBuilder result)
        {
            // The separator is empty before the first member and ",\n" after it, so members are
            // comma separated with no trailing comma, as in RED := 0, then GREEN := 1 on the next
            // line.
            string separator = string.Empty;
            foreach (CEnumMember enumMember in memberList)
            {
                result.AppendFormat("{2}\t{0} := {1}",
                    enumMember.IECMemberName(),
                    bSignedEnum ? enumMember.SignedConstant.ToString() : enumMember.UnsignedConstant.ToString(),
                    separator);
                separator = ",\n";
            }
            result.AppendLine();
        }

        /// <summary>
        /// Recurses through array and pointer layers and writes the outer layer first. For example,
        /// an array of 4 pointers to a scalar becomes ARRAY[0..3] OF POINTER TO followed by the
        /// scalar's IEC type.
        /// </summary>
        private void ConvertComplexTypeToIEC(LStringBuilder result, CTypeInfo typeInfo)
        {
            if (typeInfo.IsArray)
            {
                // C arrays are zero-based, so a size of 10 becomes ARRAY[0..9]. A size of 0 (a
                // flexible array member) gives ARRAY[0..0], as IEC has no empty array.
                result.AppendFormat("ARRAY[0..{0}] OF ", Math.Max(typeInfo.ArraySize - 1, 0));
                ConvertComplexTypeToIEC(result, typeInfo.TypeInfo);
                return;
            }
            if (typeInfo.IsPointer)
            {
                result.Append("POINTER TO ");
                ConvertComplexTypeToIEC(result, typeInfo.TypeInfo);
                return;
            }
            // A record or enum is written by name after its DUT is ensured, so the type used in a
            // signature exists before the POU that refers to it.
            if (typeInfo.IsRecord || typeInfo.IsEnum)
            {
                CreateStructDeclaration(typeInfo);
                result.AppendFormat("{0}", _nameProvider.GetUniqueName(typeInfo));
                return;
            }
            // A type matching none of these cases appends nothing.
            if (typeInfo.IsScalar)
            {
                result.AppendFormat("{0}", typeInfo.ToIECType(TargetBuilder.BuildConfig, _iecTypeInfo));
            }
        }

        /// <summary>
        /// Chooses the export folder by component kind: a C source component uses its
        /// InterfaceFolder, and a library component uses a folder found or created by name. Any
        /// other object gives null, which CreateExternalDeclObjects turns into an exception.
        /// </summary>
        private IPSNode2 GetRootFolderForExport()
        {
            IPSNode2 rootFolder = null;
            int handle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            IMetaObject metaObject = APEnvironment.ObjectMgr.GetObjectToRead(handle, _cmpObjectGuid);
            // for interface
            if (metaObject.Object is ICSourceComponent)
            {
                rootFolder = ComponentObjectUtilities.GetFolder(((CSourceComponentObject)metaObject.Object).InterfaceFolder);
            }
            // for library
            else if (metaObject.Object is ICLibraryComponentObject)
            {
                rootFolder = FindOrCreateRoot();
            }
            return rootFolder;
        }

        /// <summary>
        /// Searches every node of the project structure for one whose name equals the interface
        /// folder name. With no break in the loop, the last match wins. If nothing matches, a new
        /// folder node with that name is added under a fresh Guid.
        /// </summary>
        private static IPSNode2 FindOrCreateRoot()
        {
            // Search a folder in the interface folder of the build up library
            int nProjectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            IProjectStructure6 projectStructure = APEnvironment.ObjectMgr.GetProjectStructure(nProjectHandle) as IProjectStructure6;
            
            IPSNode2 folderForInterface = null;
            bool bFolderForInterfaceExists = false;
            foreach (IPSNode node in projectStructure.GetNodes())
            {
                if (node.GetName(false) == Strings.FolderNameInterface)
                {
                    folderForInterface = node as IPSNode2;
                    bFolderForInterfaceExists = true;
                }
            }
            // If the folder for the interface does not exist, a folder in the main level of the CSource object is created
            if (bFolderForInterfaceExists == false)
            {
                IFolderObject folderObject = APEnvironment.CreateFolderObject();
                folderForInterface = projectStructure.AddNode(Guid.NewGuid(), folderObject, Strings.FolderNameInterface) as IPSNode2;
            }
            return folderForInterface;
        }
    }

    /// <summary>
    /// Decides the IEC name of every generated POU and DUT. Existing POUs and DUTs under the
    /// component that carry the same external C name are removed, and their names, and for POUs
    /// their implementations, are reused.
    /// </summary>
    class POUNameProvider
    {
        private Guid _cmpObjectGuid = Guid.Empty;
        /// <summary>
        /// IEC names of the indexed functions, compared without case, so a type whose name matches
        /// a function in any casing gets renamed.
        /// </summary>
        private LHashSet<string> _funcNameIndex = new LHashSet<string>(StringComparer.OrdinalIgnoreCase);

        internal POUNameProvider(Guid cmpObjectGuid)
        {
            _cmpObjectGuid = cmpObjectGuid;
        }

        /// <summary>
        /// Runs once per import before any POU is created. For each function it takes the IEC name
        /// from the declaration or, if an older POU or DUT with this C name exists, removes that
        /// object and takes its name.
        /// </summary>
        internal void CreateIndex(IList<CFunctionDeclaration> functions)
        {
            int projectHandle = APEnvironment.Engine.Projects.PrimaryProject.Handle;
            foreach (CFunctionDeclaration cdecl in functions)
            {
                string iecName = cdecl.IECFunctionName();
                string objName;
                IImplementationObject impl;
                if (RemoveExistingPOU(projectHandle, _cmpObjectGuid, cdecl.Function, out objName, out impl))
                {
                    iecName = objName; // so that we use the same name & guid later
                }
                _funcNameIndex.Add(iecName);
                // Keyed by the C function name with the default comparer, so GetUniqueName(cdecl)
                // looks up the exact C spelling.
                _funcNames[cdecl.Function] = iecName;
                // A null implementation is stored when there is nothing to reuse;
                // GetPreservedImplementation reports such entries as not preserved.
                _funcImpls[iecName] = impl;
            }
        }

        internal string GetUniqueName(CFunctionDeclaration cfunc)
        {
            // Reads the name fixed by CreateIndex; a function not passed there has no entry.
            return _funcNames[cfunc.Function];
        }

        internal string GetUniqueName(CTypeInfo typeInfo)
        {
            string nameToCheck = typeInfo.IECTypeName();
            // Cached per IEC type name, so repeated calls for one type return the same name and
            // the removal below runs only on the first call.
            if (_renamedTypeMapping.ContainsKey(nameToCheck))
            {
                return _renamedTypeMapping[nameToCheck];
            }
            string candidate = nameToCheck;
            string objName;
            IImplementationObject impl;
            // Types are matched by their C type name against the external name stored on existing
            // objects, as functions are by their C function name.
            if (RemoveExistingPOU(APEnvironment.Engine.Projects.PrimaryProject.Handle, _cmpObjectGuid, typeInfo.TypeName, out objName, out impl))
            {
                candidate = objName; // so that we use the same name & guid later
            }
            // Example: with a function indexed as Motor and a struct whose IEC name is motor, the
            // candidate becomes motor_CDSType, because the index ignores case.
            if (_funcNameIndex.Contains(candidate))
            {
                candidate += "_CDSType"; // we cannot have a pou and a struct with the same name
            }
            _renamedTypeMapping[typeInfo.IECTypeName()] = candidate;
            return candidate;
        }

        /// <summary>
        /// Looks only at direct children of parentObj that are POUs or DUTs and removes the first
        /// whose ExternalCObjectProperty holds exactly externalName, compared case-sensitively. It
        /// hands back that object's name and, for a POU, its implementation.
        /// </summary>
        private static bool RemoveExistingPOU(int nProjectHandle, Guid parentObj, string externalName, out string objectName, out IImplementationObject impl)
        {
            objectName = string.Empty;
            impl = null;
            IMetaObjectStub folderStub = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, parentObj);
            // No such parent object, so there is nothing to replace.
            if (folderStub == null)
            {
                return false;
            }
            foreach (Guid guid in folderStub.SubObjectGuids)
            {
                IMetaObjectStub stub = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, guid);
                if (!typeof(IPOUObject).IsAssignableFrom(stub.ObjectType) && !typeof(IDUTObject).IsAssignableFrom(stub.ObjectType))
                {
                    continue; // we check pou or dut, that's it.
                }
                ExternalCObjectProperty cp = stub.GetProperty(ExternalCObjectProperty.PropertyGuid) as ExternalCObjectProperty;
                if (cp != null && cp.ExternalName == externalName)
                {
                    objectName = stub.Name;
                    if (typeof(IPOUObject).IsAssignableFrom(stub.ObjectType))
                    {
                        // The implementation is taken before the object is removed on the next
                        // line.
                        IPOUObject pou = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, guid).Object as IPOUObject;
                        impl = pou.Implementation;
                    }
                    APEnvironment.ObjectMgr.RemoveObject(nProjectHandle, guid);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Keyed by IEC name without case; a null value marks a function with nothing to reuse.
        /// </summary>
        LDictionary<string, IImplementationObject> _funcImpls = new LDictionary<string, IImplementationObject>(StringComparer.OrdinalIgnoreCase);

        internal bool GetPreservedImplementation(string uniqueName, out IImplementationObject preservedImpl)
        {
            // True only for a stored non-null implementation.
            return _funcImpls.TryGetValue(uniqueName, out preservedImpl) && preservedImpl != null;
        }

        /// <summary>
        /// Maps each C function name to the IEC name fixed by CreateIndex.
        /// </summary>
        LDictionary<string, string> _funcNames = new LDictionary<string, string>();

        /// <summary>
        /// Maps each IEC type name, compared without case, to the name chosen on its first request.
        /// </summary>
        LDictionary<string, string> _renamedTypeMapping = new LDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }
}
