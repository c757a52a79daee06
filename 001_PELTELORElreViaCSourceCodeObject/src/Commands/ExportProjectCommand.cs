/*
 * Exports the C source project of a single selected C source component to a folder on disk, either
 * in batch mode or through a folder dialog. IsVisible requires exactly one selected component with
 * an available component builder. ExecuteBatch picks the target path, exports the project, and
 * refreshes the stored CRC only when the export went to the component's own source folder with
 * auto-update enabled. Errors are reported through the message service instead of being thrown.
 */
using System;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Setup;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.ProjectInfoObject;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using System.Security.Policy;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using ApplicationContext = PELTELOR.ElreVia.CSourceCodeObject.ComponentBuilding.ApplicationContext;

namespace PELTELOR.ElreVia.CSourceCodeObject.Commands
{
	/// <summary>
	/// A command to export the C source project of a component to a folder.
	/// </summary>
	[TypeGuid("{DC2CE945-6253-4921-9CA6-F74218E6FD40}")]
    [AssociatedOnlineHelpTopic("elrevia.chm::/_cds_cmd_c_integration_export_c_source_project.htm")]
    public class ExportProjectCommand : IStandardCommand
	{
		#region Constructor
		/// <summary>
		/// Standard constructor
		/// </summary>
		public ExportProjectCommand()
		{
		}
		#endregion

		#region IStandardCommand Members
		/// <summary>
		/// No batch arguments are produced, so the interactive folder dialog is used when no
		/// arguments are given.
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
		/// IDECommandCategory
		/// </summary>
		public Guid Category => CIntegrationCommandCategory.Guid;

		public string Name => Strings.ExportProject;

		public string Description => Strings.ExportProjectDescr;

		public string ToolTipText => Name;

		public System.Drawing.Icon SmallIcon => null;

		public System.Drawing.Icon LargeIcon => SmallIcon;

		public bool Enabled => true;

		/// <summary>
		/// A multi-selection or a node of another type hides the command.
		/// </summary>
		public bool IsVisible(bool bContextMenu)
		{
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
					return context.IsComponentBuilderAvailable();
				}
			}
			return false;
		}
		#endregion

		#region IBatchCommand Members
		public string[] BatchCommand => BATCH_COMMAND;

		private static readonly string[] BATCH_COMMAND = new string[] { "csourcecomponent", "exportproject" };

		/// <summary>
		/// Export the component project.
		/// </summary>
		/// <param name="arguments">optionally: --path [PATH]</param>
		public void ExecuteBatch(string[] arguments)
		{
			if (arguments == null)
				throw new ArgumentNullException(nameof(arguments));

			// Up to two arguments are accepted, matching the "--path PATH" form.
			if (arguments.Length > 2)
				throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 2);

			if (APEnvironment.Engine.Projects.PrimaryProject is IProject proj)
			{
				ISVNode node;
				if (proj.SelectedSVNodes.Length == 1)
				{
					node = proj.SelectedSVNodes[0];
					if (typeof(ICSourceComponent).IsAssignableFrom(node.GetMetaObjectStub().ObjectType))
					{
						try
						{
							IMetaObject metaComponent = node.GetObjectToRead();
							if (metaComponent == null)
								return;
							CSourceComponentObject cmpObject = (CSourceComponentObject)metaComponent.Object;

							string path = string.Empty;
							bool succ = false;
							// With arguments, only "--path" followed by a value succeeds. A lone
							// "--path" or any other first argument leaves succ false and the
							// method returns without exporting.
							if (arguments.Length > 0)
							{
								if (arguments[0] == "--path" && arguments.Length > 1)
								{
									path = arguments[1];
									succ = true;
								}
							}
							else
								succ = ChooseFolderInteractively(cmpObject.ProjectSourceFolder, out path);

							if (succ == false)
								return;

							// Both sides are normalised so that equivalent spellings of the same
							// folder compare equal.
							bool isSourceFolder = (path.NormalizePath() == cmpObject.ProjectSourceFolder.NormalizePath());
							if (!isSourceFolder)
								path = System.IO.Path.Combine(path, metaComponent.Name);

							ProjectSourceHandlerCommon.ExportProjectToDisk(node, path);

							// The CRC is refreshed only for an export into the monitored source
							// folder, from a freshly taken modifiable copy. SetObject runs even if
							// UpdateCRC throws.
							if (cmpObject.EnableAutoUpdate && isSourceFolder)
							{
								metaComponent = node.GetObjectToModify();
								cmpObject = (CSourceComponentObject)metaComponent.Object;
								try
								{
									ProjectSourceHandlerCommon.UpdateCRC(cmpObject);
								}
								finally
								{
									APEnvironment.ObjectMgr.SetObject(metaComponent, true);
								}
							}
						}
						catch (Exception ex)
						{
							//report, do not throw to avoid an non-handled operation execution exception
							APEnvironment.MessageService.Error(ex.Message, "Error_ExportProjectFailed");
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false and an empty selectedPath when the dialog is cancelled, and true with the
		/// chosen folder otherwise.
		/// </summary>
		private bool ChooseFolderInteractively(string path, out string selectedPath)
		{
			using FolderBrowserDialog dlg = new FolderBrowserDialog();
			dlg.RootFolder = System.Environment.SpecialFolder.Desktop;
			dlg.SelectedPath = path;
			dlg.ShowNewFolderButton = true;
			DialogResult ret = dlg.ShowDialog();
			if (ret == DialogResult.OK)
				selectedPath = dlg.SelectedPath;
			else
				selectedPath = string.Empty;

			return (ret == DialogResult.OK);
		}

		#endregion
	}
}
