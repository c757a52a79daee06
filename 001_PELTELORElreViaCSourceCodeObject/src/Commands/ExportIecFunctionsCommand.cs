/*
 * Adds C stub implementations to a C source component for the IEC POUs (program organisation
 * units) selected in the primary project. IsVisible shows the command only when every selected
 * node is a POU inside a component whose builder is available and not locked. ExecuteBatch works
 * in this order: it collects the POUs and writes an external-name attribute into each one that is
 * a function or function block and lacks the attribute. It then makes sure the application is
 * compiled and passes the component and POU guids to IECDeclarationsToCStubs. The shared _cmdOp
 * flags tie the visibility check to the lock held during execution.
 */
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.POUObject;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VarDeclObject;
using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.CSourceCodeObject.Commands
{
	/// <summary>
	/// A command to create stub implementations for IEC POUs.
	/// </summary>
	[TypeGuid("{B10A9CD9-93A0-4A61-86AD-E80A7A7705B5}")]
    [AssociatedOnlineHelpTopic("elrevia.chm::/_cds_cmd_c_integration_create_stub_implementation_in_c.htm")]
    public class ExportIecFunctionsCommand : IStandardCommand
	{
		#region Constructor
		/// <summary>
		/// Standard constructor
		/// </summary>
		public ExportIecFunctionsCommand()
		{
		}
		#endregion

		#region IStandardCommand Members
		/// <summary>
		/// There are no batch arguments to create, and ExecuteBatch does not read the single
		/// argument it tolerates.
		/// </summary>
		public string[] CreateBatchArguments()
		{
			return new string[0];
		}

		public void AddedToUI()
		{ }

		public void RemovedFromUI()
		{ }

		/// <summary>
		/// IDECommandCategory
		/// </summary>
		public Guid Category => CIntegrationCommandCategory.Guid;

		public string Name => Strings.ExportIecFunctions;

		public string Description => Strings.ExportIecFunctionsDescr;

		public string ToolTipText => Name;

		public System.Drawing.Icon SmallIcon => null;

		public System.Drawing.Icon LargeIcon => SmallIcon;

		public bool Enabled => true;

		/// <summary>
		/// Returns false as soon as any selected node fails a check, so a mixed selection hides the
		/// command.
		/// </summary>
		public bool IsVisible(bool bContextMenu)
		{
			if (CommonCommandFunctions.IsAppOnline())
				return false;

			if (APEnvironment.Engine.Projects.PrimaryProject is IProject proj)
			{
				ISVNode[] nodes = proj.SelectedSVNodes;
				foreach (var node in nodes)
				{
					if (!typeof(IPOUObject).IsAssignableFrom(node.GetMetaObjectStub().ObjectType))
						return false;

					// A POU outside any component yields null here and hides the command.
					ISVNode cmpNode = CommonCommandFunctions.GetComponentForSourceFile(node);
					if (cmpNode is null)
						return false;

					//test if no IDE is running for the selected node
					var cmpStub = node.GetMetaObjectStub();
					var context = new ApplicationContext(cmpStub.ProjectHandle, cmpStub.ObjectGuid);
					// The command is hidden while another command holds SourceProcessing or
					// SourceEditing on this component.
					if (!context.IsComponentBuilderAvailable() || CommandInteropLocking.IsOperationLocked(cmpNode.ObjectGuid, _cmdOp))
						return false;
				}
				// The loop passes trivially on an empty selection, so this length test is what
				// hides the command then.
				return (nodes.Length != 0);
			}
			return false;
		}
		#endregion

		#region IBatchCommand Members

		static readonly string[] BATCH_COMMAND = new string[] { "csourcecomponent", "exportiecfunctions" };
		/// <summary>
		/// The same flags are tested in IsVisible and taken in ExecuteBatch, so the command is
		/// hidden while it runs.
		/// </summary>
		static CommandOperation _cmdOp = CommandOperation.SourceProcessing | CommandOperation.SourceEditing;

		public string[] BatchCommand => BATCH_COMMAND;

		/// <summary>
		/// Creates C stub implementations for the selected IEC POUs.
		/// </summary>
		/// <param name="arguments">not used</param>
		public void ExecuteBatch(string[] arguments)
		{
			if (arguments == null)
				throw new ArgumentNullException(nameof(arguments));

			if (arguments.Length > 1)
				throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 1);

			// Only the parent of the first POU found becomes the target component; later POUs
			// still go to the converter in the same list.
			Guid cmpGuid = Guid.Empty;
			if (APEnvironment.Engine.Projects.PrimaryProject is IProject proj)
			{
				LList<Guid> objects = new LList<Guid>();
				foreach (ISVNode node in proj.SelectedSVNodes)
				{
					// Nodes that are not POUs are skipped silently instead of aborting the batch.
					if (typeof(IPOUObject).IsAssignableFrom(node.GetMetaObjectStub().ObjectType))
					{
						objects.Add(node.GetMetaObjectStub().ObjectGuid);
						if (cmpGuid == Guid.Empty)
							cmpGuid = node.GetMetaObjectStub().ParentObjectGuid;
					}
				}

				if (objects.Count > 0)
				{
					// The folder structure is checked on a read copy before the modifiable copy is
					// taken below.
					ComponentObjectUtilities.CheckAndRestoreFolderStructure(APEnvironment.ObjectMgr.GetObjectToRead(proj.Handle, cmpGuid));
					IMetaObject metaComponent = APEnvironment.ObjectMgr.GetObjectToModify(proj.Handle, cmpGuid);
					if (metaComponent is null)
						return;
					CSourceComponentObject component = metaComponent.Object as CSourceComponentObject;

					CommandInteropLocking.LockOperation(metaComponent.ObjectGuid, _cmdOp);
					try
					{
						//suspend watcher
						APEnvironment.CSourceComponentEventWatcher.SuspendBuilding();
						//perform compilation if application is not up to date
						Guid appGuid = Common.GetApplicationForObject(component.MetaObject);
						// This runs before the up-to-date test and the compile below, and it edits
						// the POUs' declaration text.
						AddExternalNameAttributes(appGuid, objects);
						bool isCompileSuccessful = true;
						ICompileContext compileContext = null;
						if (!APEnvironment.LanguageModelMgr.IsUpToDate(appGuid))
						{
							try
							{
								Common.CompleteLanguageModel();
								// If completing or compiling throws, the empty catch leaves
								// compileContext null, so the error branch below is taken.
								isCompileSuccessful = APEnvironment.LanguageModelMgr.Compile(appGuid);
								compileContext = APEnvironment.LanguageModelMgr.GetCompileContext(appGuid);
							}
							catch
							{

							}
						}
						else
							compileContext = APEnvironment.LanguageModelMgr.GetCompileContext(appGuid);

						if ((compileContext != null) && isCompileSuccessful)
						{
							IECDeclarationsToCStubs converter = new IECDeclarationsToCStubs();
							converter.CreateCStubs(component, objects);
						}
						else
							APEnvironment.MessageService.Error(Strings.Err_AppNotCompiling, "Err_AppNotCompiling");
					}
					finally
					{
						// These run even if stub creation throws: the component is marked not
						// compiled and saved, the lock is released, and the watcher resumes
						// building.
						component.Compiled = false;
						APEnvironment.ObjectMgr.SetObject(metaComponent, true);
						CommandInteropLocking.UnlockOperation(metaComponent.ObjectGuid, _cmdOp);
						APEnvironment.CSourceComponentEventWatcher.ResumeBuilding();
					}
				}
			}
		}

		/// <summary>
		/// Does nothing if the precompile context is not an IPreCompileContext11. POUs without a
		/// signature, those already carrying the attribute, and those that are neither function nor
		/// function block are left unchanged.
		/// </summary>
		private void AddExternalNameAttributes(Guid appGuid, IList<Guid> pous)
		{
			IPreCompileContext11 comcon = APEnvironment.LanguageModelMgr.GetPrecompileContext(appGuid) as IPreCompileContext11;
			if (comcon is null)
				return;

			foreach (var pou in pous)
			{
				ISignature sign = comcon.GetSignature(pou);
				if ((sign != null) && !sign.HasAttribute(CompileAttributes.ATTRIBUTE_EXTERNAL_NAME))
				{
					if ((sign.POUType == Operator.Function) || (sign.POUType == Operator.FunctionBlock))
						AddExternalNameAttribute(comcon, sign);
				}
			}
		}

		private static void AddExternalNameAttribute(IPreCompileContext11 comcon, ISignature sign)
		{
			// For example, a signature with OrgName "MyFunc" gives "myfunc" followed by
			// s_FunctionPostFix.
			string externalName = sign.OrgName.ToLowerInvariant() + DeclarationsToIECConverter.s_FunctionPostFix;

			try
			{
				IMetaObject metaPou = APEnvironment.ObjectMgr.GetObjectToModify(APEnvironment.Engine.Projects.PrimaryProject.Handle, sign.ObjectGuid);
				if (typeof(IPOUObject).IsAssignableFrom(metaPou.Object.GetType()))
				{
					IPOUObject pou = (IPOUObject)metaPou.Object;
					ITextVarDeclObject textDecl = (ITextVarDeclObject)pou.Interface;
					// Inserts text of the form {attribute 'name' := 'value'} plus a newline at
					// offset 0 of the interface declaration, ahead of all existing text.
					textDecl.TextDocument.Insert(0, string.Format("{{attribute '{0}' := '{1}'}}\n", CompileAttributes.ATTRIBUTE_EXTERNAL_NAME, externalName));
				}
				// Any exception here is swallowed, so one failing POU does not stop the loop over
				// the others.
				APEnvironment.ObjectMgr.SetObject(metaPou, true);
			}
			catch
			{

			}
		}
		#endregion
	}
}
