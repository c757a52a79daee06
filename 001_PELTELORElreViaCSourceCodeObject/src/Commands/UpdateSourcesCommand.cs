/*
 * Checks the C sources of one selected C component against its project and applies updates, but
 * only when auto-update monitoring is enabled for that component. IsVisible requires an offline
 * application and exactly one selected ICComponentObjectCommon node not locked for
 * SourceProcessing or SourceEditing. Enabled delegates to the same check. ExecuteBatch holds that
 * lock while the component's project source handler runs CheckAndExecProjectUpdate, and otherwise
 * tells the user the project is not monitored.
 */
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Commands;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using System;

namespace PELTELOR.ElreVia.CSourceCodeObject.Commands
{
    /// <summary>
    /// Command to check and update the C sources of a monitored component.
    /// </summary>
    [TypeGuid("{640243DD-12D4-4EA0-AFC7-5EA22287EE52}")]
    [AssociatedOnlineHelpTopic("elrevia.chm::/_cds_cmd_c_integration_update_sources.htm")]
    public class UpdateSourcesCommand : IStandardCommand
    {
        #region IStandardCommand Members
        public UpdateSourcesCommand()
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
        { }

        public void RemovedFromUI()
        { }

        /// <summary>
        /// IDECommandCategory
        /// </summary>
        public Guid Category => CIntegrationCommandCategory.Guid;

        public string Name => Strings.Cmd_UpdateSource_Name;

        public string Description => Strings.Cmd_UpdateSource_Descr;

        public string ToolTipText => Name;

        public System.Drawing.Icon SmallIcon => null;

        public System.Drawing.Icon LargeIcon => SmallIcon;

        /// <summary>
        /// Enabled and visibility share one rule, so a visible command is always enabled.
        /// </summary>
        public bool Enabled => IsVisible(false);

        public bool IsVisible(bool bContextMenu)
        {
            if (CommonCommandFunctions.IsAppOnline())
                return false;

            // All three conditions must hold: exactly one selected node, a component type, and no
            // conflicting lock.
            if ((APEnvironment.Engine.Projects.PrimaryProject is IProject proj) && (proj.SelectedSVNodes.Length == 1)
                && (typeof(ICComponentObjectCommon).IsAssignableFrom(proj.SelectedSVNodes[0].GetMetaObjectStub().ObjectType))
                && (CommandInteropLocking.IsOperationLocked(proj.SelectedSVNodes[0].ObjectGuid, _cmdOp) == false))
                return true;

            return false;
        }
        #endregion

        #region IBatchCommand Members

        private static readonly string[] BATCH_COMMAND = new string[] { "csourcecomponent", "updatesources" };
        /// <summary>
        /// These flags are tested in IsVisible and taken in ExecuteBatch, so the command is hidden
        /// while an update runs.
        /// </summary>
        static CommandOperation _cmdOp = CommandOperation.SourceProcessing | CommandOperation.SourceEditing;

        public string[] BatchCommand => BATCH_COMMAND;

        /// <summary>
        /// Checks and updates the sources of the selected component.
        /// </summary>
        /// <param name="arguments">none</param>
        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
                throw new ArgumentNullException(nameof(arguments));

            if (arguments.Length > 1)
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 1);

            if ((APEnvironment.Engine.Projects.PrimaryProject is IProject proj) && (proj.SelectedSVNodes.Length == 1))
            {
                // A read copy is enough, because the update goes through the component's project
                // source handler.
                IMetaObject metaComponent = proj.SelectedSVNodes[0].GetObjectToRead();
                ICComponentObjectCommon cmpObject = (ICComponentObjectCommon)metaComponent.Object;
                // Without auto-update monitoring nothing is checked, and only an information
                // message is shown.
                if (cmpObject.EnableAutoUpdate)
                {
                    // The lock is released in the finally block even if the update throws.
                    CommandInteropLocking.LockOperation(metaComponent.ObjectGuid, _cmdOp);
                    try
                    {
                        cmpObject.GetProjectSourceHandler().CheckAndExecProjectUpdate();
                    }
                    finally
                    {
                        CommandInteropLocking.UnlockOperation(metaComponent.ObjectGuid, _cmdOp);
                    }
                }
                else
                {
                    APEnvironment.MessageService.Information(Strings.Info_ProjectNotMonitored, "Info_ProjectNotMonitored");
                }
            }
        }
        #endregion
    }
}
