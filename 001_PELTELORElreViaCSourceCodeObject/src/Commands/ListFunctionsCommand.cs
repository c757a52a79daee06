/*
 * Turns the functions declared in selected C header files into IEC declarations for their
 * component. IsVisible allows the command only when the application is offline and the selection
 * is non-empty. Every node must also be a C header inside the same component, whose builder is
 * available and not locked for SourceProcessing. ExecuteBatch locks that component, restores its
 * folder structure, and runs DeclarationsToIECConverter on it. It then marks the component not
 * compiled and saves it, releasing the lock in a finally block.
 */
using System;
using System.Resources;
using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.Setup;
using PELTELOR.ElreVia.Core.Workspace;
using PELTELOR.ElreVia.POUObject;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VarDeclObject;
using PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.CSourceCodeObject;

namespace PELTELOR.ElreVia.CSourceCodeObject.Commands
{
	/// <summary>
	/// A command to list the functions from c-Header files in IEC syntax.
	/// </summary>
	[TypeGuid("{519FEEB1-8958-4A77-81ED-450B3E3F2362}")]
	[AssociatedOnlineHelpTopic("elrevia.chm::/_cds_cmd_c_integration_create_iec_interface.htm")]
	public class ListFunctionsCommand : IStandardCommand
	{
		#region IStandardCommand Members

		public ListFunctionsCommand()
		{
		}

		/// <summary>
		/// No batch arguments are produced, and ExecuteBatch ignores the single argument it
		/// tolerates.
		/// </summary>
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
		/// Standard command category for list functions from C-Header command.
		/// </summary>
		public Guid Category => CIntegrationCommandCategory.Guid;

		public string Name => Strings.ExportCFunctions;

		public string Description => Strings.ExportCFunctionsDescr;

		public string ToolTipText => Name;

		public System.Drawing.Icon SmallIcon => null;

		public System.Drawing.Icon LargeIcon => SmallIcon;

		public bool Enabled => true;

		public bool IsVisible(bool bContextMenu)
		{
			if (CommonCommandFunctions.IsAppOnline())
				return false;

			if (APEnvironment.Engine.Projects.PrimaryProject is IProject proj)
			{
				ISVNode currentComponent = null; 
				ISVNode[] nodes = proj.SelectedSVNodes;
				foreach (var node in nodes)
				{
					if (typeof(ICSourceCodeObject).IsAssignableFrom(node.GetMetaObjectStub().ObjectType))
					{
						// The component of each C source node is resolved so that all selected
						// headers can be compared against the first one.
						ISVNode component = CommonCommandFunctions.GetComponentForSourceFile(node);
						if (currentComponent == null)
						{
							// Builder availability is checked once, for the component of the first
							// C source node.
							var context = new ApplicationContext(proj.Handle, component.ObjectGuid);
							if (!context.IsComponentBuilderAvailable())
								return false;

							currentComponent = component;
						}

						if (CommandInteropLocking.IsOperationLocked(currentComponent.ObjectGuid, _cmdOp))
							return false;
						// Headers from two different components hide the command.
						if (currentComponent.ObjectGuid != component.ObjectGuid)
							return false;
						// Non-header C sources also hide the command, since only header files are
						// parsed.
						if (!PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding.SourceFileCollector.IsHeaderFile(node.GetMetaObjectStub().Name))
							return false;
					}
					else return false;
				}
				// An empty selection skips the loop, and this test then hides the command.
				return (nodes.Length != 0);
			}
			return false;
		}
		#endregion

		#region IBatchCommand Members

		static readonly string[] BATCH_COMMAND = new string[] { "csourcecomponent", "listfunctions" };
		/// <summary>
		/// Only SourceProcessing is taken, so this command conflicts with commands holding that
		/// flag.
		/// </summary>
		static CommandOperation _cmdOp = CommandOperation.SourceProcessing;

		public string[] BatchCommand => BATCH_COMMAND;

		/// <summary>
		/// Computes IEC Interface from C-Sources (header files only)
		/// </summary>
		/// <param name="arguments">not used</param>
		public void ExecuteBatch(string[] arguments)
		{
			if (arguments == null)
				throw new ArgumentNullException(nameof(arguments));

			if (arguments.Length > 1)
				throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 1);

			Guid componentGuid = Guid.Empty;
			if (APEnvironment.Engine.Projects.PrimaryProject is IProject proj && (proj.SelectedSVNodes.Length > 0))
			{
				foreach (ISVNode node in proj.SelectedSVNodes)
				{
					// The component is taken from the parent of the first C source node, and the
					// loop stops there.
					if (typeof(ICSourceCodeObject).IsAssignableFrom(node.GetMetaObjectStub().ObjectType) && (componentGuid == Guid.Empty))
					{
						componentGuid = node.GetMetaObjectStub().ParentObjectGuid;
						break;
					}
				}

				// If no C source node was selected, componentGuid stays Guid.Empty and is locked and
				// used as is.
				CommandInteropLocking.LockOperation(componentGuid, _cmdOp);
				try
				{
					// The folder structure is checked on a read copy before the modifiable copy is
					// taken.
					ComponentObjectUtilities.CheckAndRestoreFolderStructure(APEnvironment.ObjectMgr.GetObjectToRead(proj.Handle, componentGuid));
					IMetaObject metaComponent = APEnvironment.ObjectMgr.GetObjectToModify(proj.Handle, componentGuid);
					try
					{
						// The converter is given only the component guid, not the selected nodes.
						DeclarationsToIECConverter exporter = new DeclarationsToIECConverter(componentGuid);
						exporter.ParseAndExportFunctions();

						(metaComponent.Object as CSourceComponentObject).Compiled = false;
					}
					finally
					{
						// The component is saved even if parsing throws. The outer finally then
						// releases the lock.
						APEnvironment.ObjectMgr.SetObject(metaComponent, true);
					}
				}
				finally
				{
					CommandInteropLocking.UnlockOperation(componentGuid, _cmdOp);
				}
			}
		}
		#endregion
	}
}
