/*
 * Tree-table model that lists component projects for a source update, with columns for project
 * name, chosen action, and the remove-IEC-interface flag. AddComponentProject adds one
 * ProjectUpdateNode per component as a root row and raises a change event. UpdateAllProjects sets
 * every root row's action to Update. The action column's renderer and editor share the _actions
 * list of localized labels built in the constructor.
 */
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;

using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.LanguageModelUtilities;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
	class ProjectUpdateModel : AbstractTreeTableModel
	{
		/// <summary>
		/// Labels are added in the order NoUpdate, Update, and each is looked up under the resource
		/// key "ProjectUpdateAction_" followed by the enum name.
		/// </summary>
		LList<string> _actions = new LList<string>();

		internal ProjectUpdateModel()
		{
			// Nodes cast the column index to ProjectUpdateColumn, so the order in which columns
			// are added here lines up with that enum: name, action, interface flag.
			UnderlyingModel.AddColumn(Resources.Strings.EnvUpdateModel_ColProject, HorizontalAlignment.Left, LabelTreeTableViewRenderer.NormalString, TextBoxTreeTableViewEditor.TextBox, false);

			_actions.Add(APEnvironment.Engine.ResourceManager.GetString(typeof(Resources.Strings), string.Format("ProjectUpdateAction_{0}", ProjectUpdateAction.NoUpdate.ToString())));
			_actions.Add(APEnvironment.Engine.ResourceManager.GetString(typeof(Resources.Strings), string.Format("ProjectUpdateAction_{0}", ProjectUpdateAction.Update.ToString())));

			UnderlyingModel.AddColumn(Resources.Strings.EnvUpdateModel_ColAction, HorizontalAlignment.Left, new ProjectActionTableViewRenderer(_actions), new ProjectActionTableViewEditor(_actions), true);

			UnderlyingModel.AddColumn(Resources.Strings.EnvUpdateModel_ColItf, HorizontalAlignment.Left, new ProjectInterfaceActionTableViewRenderer(), new ProjectInterfaceActionTableViewEditor(), true);
		}

		internal void AddComponentProject(ICComponentObjectCommon cmpObj, ProjectUpdateInfo projectUpdateInfo)
		{
			ProjectUpdateNode pun = new ProjectUpdateNode (this, cmpObj, projectUpdateInfo);
			UnderlyingModel.AddRootNode (pun);
			RaiseChanged (new TreeTableModelEventArgs (null, -1, pun));
		}

		internal void UpdateAllProjects()
		{
			// Root rows are the sentinel's children. Only the action changes; the
			// RemoveIECInterface choice is left as it is.
			for (int i = 0; i < UnderlyingModel.Sentinel.ChildCount; i++)
			{
				ProjectUpdateNode pun = UnderlyingModel.Sentinel.GetChild(i) as ProjectUpdateNode;
				
				// Select action update
				pun.SetValue((int)ProjectUpdateColumn.Action, ProjectUpdateAction.Update);
				RaiseChanged(new TreeTableModelEventArgs(null, -1, pun));

				// Remove IEC Interface has default value false
			}
		}
	}
}
