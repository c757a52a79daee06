using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.Workspace;
using PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.CSourceCodeObject.Commands
{
	/// <summary>
	/// Command to open the selected component project in an external IDE.
	/// </summary>
    [TypeGuid("{3A4E06F2-24EB-46DC-AB48-245FF170EB93}")]
    [AssociatedOnlineHelpTopic("elrevia.chm::/_cds_cmd_c_integration_open_in_ide.htm")]
    public class OpenInIDECommand : IStandardCommand
	{
		#region IStandardCommand Members
		public OpenInIDECommand()
		{
		}

		public string[] CreateBatchArguments()
		{
			return new string[0];
		}

		public void AddedToUI()
		{
		}

		public void RemovedFromUI()
		{
		}

		/// <summary>
		/// IDECommandCategory
		/// </summary>
		public Guid Category => CIntegrationCommandCategory.Guid;

		public string Name => Strings.OpenInIDE;

		public string Description => Strings.OpenInIDEDescr;

		public string ToolTipText => Name;

		public System.Drawing.Icon SmallIcon => null;

		public System.Drawing.Icon LargeIcon => SmallIcon;

		public bool Enabled => true;

		public bool IsVisible(bool bContextMenu)
		{
			// Shown only for exactly one selected component, and hidden while an IDE session for
			// that component holds the source-editing lock.
			if (APEnvironment.Engine.Projects.PrimaryProject is IProject proj)
			{
				ISVNode[] nodes = proj.SelectedSVNodes;
				if (nodes.Length != 1)
					return false;

				ISVNode node = nodes[0];

				if (typeof(ICSourceComponent).IsAssignableFrom(node.GetMetaObjectStub().ObjectType))
				{
					var stub = node.GetMetaObjectStub();
					var context = new ApplicationContext(stub.ProjectHandle, stub.ObjectGuid);
					return context.IsComponentBuilderAvailable() && !CommandInteropLocking.IsOperationLocked(node.ObjectGuid, _cmdOp);
				}
			}

			return false;
		}
		#endregion

		#region IBatchCommand Members
		public string[] BatchCommand => BATCH_COMMAND;

		/// <summary>
		/// Opens the selected component project in the external IDE.
		/// </summary>
		/// <param name="arguments">not used</param>
		public void ExecuteBatch(string[] arguments)
		{
			if (arguments == null)
				throw new ArgumentNullException(nameof(arguments));

			if (arguments.Length > 1)
				throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 1);

			// Does nothing unless exactly one node is selected; a second call while the IDE is
			// open only shows an info message.
			if (APEnvironment.Engine.Projects.PrimaryProject is IProject proj && proj.SelectedSVNodes.Length == 1)
			{
				ISVNode node = proj.SelectedSVNodes[0];
				if (typeof(ICSourceComponentObject).IsAssignableFrom(node.GetMetaObjectStub().ObjectType))
				{
					if (CommandInteropLocking.IsOperationLocked(node.ObjectGuid, _cmdOp))
					{
						APEnvironment.MessageService.Information(Strings.Info_AlreadyOpenInIDE, "Info_AlreadyOpenInIDE");
					}
					else
						OpenIDE(node);
				}
			}
		}

		/// <summary>
		/// All exceptions are swallowed here so that a failure never surfaces as an unhandled
		/// command exception.
		/// </summary>
		private void OpenIDE(ISVNode node)
		{
			try
			{
				// Restores the folder structure before the object is read again, so the builder
				// sees the restored layout.
				ComponentObjectUtilities.CheckAndRestoreFolderStructure(node.GetObjectToRead());
				IMetaObject metaComponent = node.GetObjectToRead();
				if (metaComponent == null)
					return;

				CSourceComponentObject cmpObject = metaComponent.Object as CSourceComponentObject;
				TemporaryWorkFolder workFolder = null;
				ComponentBuilder cmpBuilder = null;
				//Suspend building
				APEnvironment.CSourceComponentEventWatcher.SuspendBuilding();
				try
				{
					//build base location
					workFolder = new TemporaryWorkFolder(BuildFolderExtensions.s_IDEExtension);
					//set source target
					cmpBuilder = new ComponentBuilder(cmpObject, workFolder);

					//in case the selected target does not support IDE or is missing
					if (cmpBuilder.TargetBuilder.IDESupported == false)
					{
						APEnvironment.MessageService.Information(Strings.Inf_IDENotSupported, "Inf_IDENotSupported");
						return;
					}

					//perform compilation if application is not up to date
					bool isCompileSuccessful = true;
					Guid appGuid = Common.GetApplicationForObject(cmpObject.MetaObject);
					ICompileContext compileContext = null;
					// The IDE is opened only with a compile context of a successfully compiled application.
					if (!APEnvironment.LanguageModelMgr.IsUpToDate(appGuid))
					{
						try
						{
							// Compile failures are swallowed; a null context or false result falls
							// through to the error message below.
							Common.CompleteLanguageModel();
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
						//reactivate source updates after IDE has been closed
						cmpBuilder.TargetBuilder.IDEClosed += delegate (object sender, EventArgs e) { OnIDEClosed(cmpBuilder, node, workFolder); };

						try
						{
							// The lock is held past this method and is released in OnIDEClosed; it
							// is released, and the work folder deleted, here only if opening fails.
							CommandInteropLocking.LockOperation(node.ObjectGuid, _cmdOp);//currently no cancel is possible
							cmpBuilder.OpenProjectInIDE();
						}
						catch (Exception ex)
						{
							CommandInteropLocking.UnlockOperation(node.ObjectGuid, _cmdOp);
							workFolder.Delete();
							APEnvironment.MessageService.Error(ex.Message, "Error_OpenIDEFailed");
						}
					}
					else
						APEnvironment.MessageService.Error(Strings.Error_OpenIDEFailedAppErrors, "Error_OpenIDEFailedAppErrors");
				}
				finally
				{
					APEnvironment.CSourceComponentEventWatcher.ResumeBuilding();
				}
			}
			catch
			{
				//do not throw to avoid an non-handled operation execution exception
			}
		}

        private delegate bool SourceUpdateDelegate(ISVNode node, string projectPath, IList<System.IO.FileInfo> excludeFiles);

        /// <summary>
        /// Runs when the IDE closes and may run off the UI thread, so the source check is
        /// marshalled to the primary thread.
        /// </summary>
        private void OnIDEClosed(ComponentBuilder cmpBuilder, ISVNode node, TemporaryWorkFolder workFolder)
        {
			try
			{
				APEnvironment.Engine.InvokeInPrimaryThread(new SourceUpdateDelegate(ProjectSourceHandlerCommon.CheckProjectSourcesAfterIDEClosed),
                new object[] { node, workFolder.Location, cmpBuilder.GeneratedFilenames() }, true);
				// The folder is deleted after the source check has run; the unlock runs
				// even if deletion throws.
				workFolder.Delete();
			}
			finally
			{
				CommandInteropLocking.UnlockOperation(node.ObjectGuid, _cmdOp);
			}
        }
		#endregion

		static readonly string[] BATCH_COMMAND = new string[] { "csourcecomponent", "openide" };
		static CommandOperation _cmdOp = CommandOperation.SourceEditing;
	}

	/// <summary>
	/// Command category for C source code integration commands.
	/// </summary>
	[TypeGuid("{4EBC6691-B26B-4788-97AB-6EF6327744D3}")]
	public class CIntegrationCommandCategory : ICommandCategory
	{
		public string Text => Strings.CIntegrationCommandCategory_Name;

		public string Description => Strings.CIntegrationCommandCategory_Descr;

		/// <summary>
		/// Reads the category Guid from the class's TypeGuid attribute, so the command categories
		/// and this attribute cannot drift apart.
		/// </summary>
		public static Guid Guid => ((TypeGuidAttribute)typeof(CIntegrationCommandCategory).GetCustomAttributes(typeof(TypeGuidAttribute), false)[0]).Guid;
	}
}
