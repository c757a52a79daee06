/*
 * Every C code module in the project with auto-update on is checked for changed sources on disk
 * through its project source handler, and the changed ones are listed in a tree table where the
 * user picks an action per row. CheckProjects fills the shared model once, and NewVersionAvailable
 * and Initialize both go through it; Initialize then binds the model to the tree. Save reads the
 * model's top-level rows back and updates each module marked Update, while
 * SetAllItemsToNewestVersion first marks every row Update and reports the action texts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Core.OnlineHelp;


namespace PELTELOR.ElreVia.CSourceCodeObject
{
	[AssociatedOnlineHelpTopicAttribute("elrevia.chm::/_cds_dlg_project_environment_c_code_modules.htm")]
	public class UpdateEnvironmentControl : UserControl, PELTELOR.ElreVia.VersionCompatibilityManager.IVersionSelectionControl
	{
		/// <summary>
		/// Shared state: CheckProjects adds one row per changed module, the tree shows and edits
		/// the rows, and Save and SetAllItemsToNewestVersion read them back.
		/// </summary>
		private ProjectUpdateModel _model = new ProjectUpdateModel();
		private bool _bProjectsChecked = false;
		/// <summary>
		/// Stays false when no module reported a change, or when every disk check threw, so
		/// NewVersionAvailable then returns false.
		/// </summary>
		private bool _bProjectsChanged = false;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private PELTELOR.ElreVia.Controls.Controls.TreeTableView _ttvChangedProjects;
		private System.Windows.Forms.Label _noteLabel;

		public UpdateEnvironmentControl()
		{
			InitializeComponent();
		}

		
		#region IVersionSelectionControl Members

		/// <summary>
		/// Also fills the model, so a later Initialize reuses the same scan.
		/// </summary>
		public bool NewVersionAvailable(bool bAutomaticUpdate)
		{
			CheckProjects();
			return _bProjectsChanged;
		}

		/// <summary>
		/// The model is attached after the scan so the tree opens with all changed projects.
		/// </summary>
		public void Initialize()
		{
			CheckProjects();
			_noteLabel.Text = Resources.Strings.VersionSelectionControl_Description;
			_ttvChangedProjects.Model = _model;
		}


		/// <summary>
		/// Runs at most once per control, because both NewVersionAvailable and Initialize call it
		/// and a second scan would add duplicate rows.
		/// </summary>
		void CheckProjects()
		{
			if (_bProjectsChecked)
				return;

			CSourceComponentManager cmpMan = new CSourceComponentManager();
			foreach (ICComponentObjectCommon cmpObj in cmpMan.GetAllDynamicModulesInProject())
			{
				// Only modules with auto-update enabled are checked on disk.
				if (cmpObj.EnableAutoUpdate)
				{
					IProjectSourceHandler psh = cmpObj.GetProjectSourceHandler();
					// A module whose disk check throws is left out of the list and does not stop
					// the scan of the others.
					try
					{
						// The comparison against the stored checksums happens inside the handler;
						// only its ProjectChanged result decides whether a row is added.
						ProjectUpdateInfo pui = psh.CheckProjectSourcesOnDisk();
						if (pui.ProjectChanged)
						{
							_model.AddComponentProject(cmpObj, pui);
							_bProjectsChanged = true;
						}
					}
					catch { }
				}
			}
			_bProjectsChecked = true;
		}




		/// <summary>
		/// Applies the disk changes only for rows whose action is Update, passing that row's
		/// interface-removal choice.
		/// </summary>
		public void Save()
		{
			for (int i = 0; i < _model.Sentinel.ChildCount; i++)
			{
				// Only the sentinel's direct children are visited, which are the rows added by
				// CheckProjects.
				ProjectUpdateNode pun = _model.Sentinel.GetChild(i) as ProjectUpdateNode;
				switch((ProjectUpdateAction)pun.GetValue((int)ProjectUpdateColumn.Action))
				{
					case ProjectUpdateAction.NoUpdate:
						break;
					case ProjectUpdateAction.Update:
						{
							((ICComponentObjectCommon)pun.MetaObject.Object).GetProjectSourceHandler().ExecProjectUpdate(pun.RemoveIECInterface);							
						}break;
				}
			}
		}

		public void Cancel()
		{
		}

		/// <summary>
		/// Marks every row Update, then maps each project name to its localized action text.
		/// </summary>
		public System.Collections.Generic.Dictionary<string, string> SetAllItemsToNewestVersion()
		{
			_model.UpdateAllProjects();

			Dictionary<string, string>  actionTexts = new Dictionary<string, string>();
			for (int i = 0; i < _model.Sentinel.ChildCount; i++)
			{
				ProjectUpdateNode pun = _model.Sentinel.GetChild(i) as ProjectUpdateNode;
				// The resource key is built from the action's enum name, e.g. Update gives
				// "ProjectUpdateAction_Update". Dictionary.Add throws if two rows share the same
				// name.
				actionTexts.Add((string)pun.GetValue((int)ProjectUpdateColumn.Name), APEnvironment.Engine.ResourceManager.GetString(typeof(Resources.Strings), string.Format("ProjectUpdateAction_{0}", ((ProjectUpdateAction)pun.GetValue((int)ProjectUpdateColumn.Action)).ToString())));
			}

			// Returns null instead of an empty dictionary when no project changed.
			if (actionTexts.Count < 1)
				actionTexts = null;

			return actionTexts;
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateEnvironmentControl));
			this.label1 = new System.Windows.Forms.Label();
			this._ttvChangedProjects = new PELTELOR.ElreVia.Controls.Controls.TreeTableView();
			this._noteLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();

			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";

			this._ttvChangedProjects.AllowColumnReorder = false;
			this._ttvChangedProjects.AutoRestoreSelection = false;
			this._ttvChangedProjects.BackColor = System.Drawing.SystemColors.Window;
			this._ttvChangedProjects.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._ttvChangedProjects.DoNotShrinkColumnsAutomatically = true;
			this._ttvChangedProjects.ForceFocusOnClick = false;
			this._ttvChangedProjects.GridLines = false;
			this._ttvChangedProjects.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
			this._ttvChangedProjects.ImmediateEdit = true;
			this._ttvChangedProjects.Indent = 20;
			this._ttvChangedProjects.KeepColumnWidthsAdjusted = true;
			resources.ApplyResources(this._ttvChangedProjects, "_ttvChangedProjects");
			this._ttvChangedProjects.Model = null;
			this._ttvChangedProjects.MultiSelect = false;
			this._ttvChangedProjects.Name = "_ttvChangedProjects";
			this._ttvChangedProjects.NoSearchStrings = false;
			this._ttvChangedProjects.OnlyWhenFocused = false;
			this._ttvChangedProjects.OpenEditOnDblClk = true;
			this._ttvChangedProjects.ReadOnly = false;
			this._ttvChangedProjects.Scrollable = true;
			this._ttvChangedProjects.ShowLines = true;
			this._ttvChangedProjects.ShowPlusMinus = true;
			this._ttvChangedProjects.ShowRootLines = true;
			this._ttvChangedProjects.ToggleOnDblClk = false;

			resources.ApplyResources(this._noteLabel, "_noteLabel");
			this._noteLabel.BackColor = System.Drawing.SystemColors.Info;
			this._noteLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._noteLabel.ForeColor = System.Drawing.Color.Blue;
			this._noteLabel.Name = "_noteLabel";

			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._noteLabel);
			this.Controls.Add(this._ttvChangedProjects);
			this.Controls.Add(this.label1);
			this.Name = "UpdateEnvironmentControl";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}

	[PELTELOR.ElreVia.Core.Components.TypeGuid("{FEDB0B46-2D56-451F-AE93-9CF2C83FCDEF}")]
	public class VersionSelectionControlProvider : PELTELOR.ElreVia.VersionCompatibilityManager.IVersionSelectionControlProvider
	{
		#region IVersionSelectionControlProvider Members

		public UserControl GetControl()
		{
			// Each call builds a new control with its own model and flags, so every control scans
			// the project again.
			return new UpdateEnvironmentControl();
		}

		public string ProviderName
		{
			get { return Resources.Strings.VersionSelection_ProviderName; }
		}

		#endregion
	}
}
