/*
 * Undoable record of a component's header and source checksums after a source import. Redo stores
 * the new pair and remembers the old one, and Undo writes the remembered pair back.
 */
using System;
using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// Undoable action for the update of the headler CRCs after a source update.
    /// </summary>
    class SourceImportAction : IUndoableAction2
    {
        IMetaObject _mo;
        /// <summary>
        /// Previous values are filled in by Redo, so Undo restores whatever the last Redo replaced.
        /// </summary>
        uint _prevHeaderCrc;
        uint _prevSourceCrc;
        uint _newHeaderCrc;
        uint _newSourceCrc;

        internal SourceImportAction(IMetaObject mo, uint headerCRC, uint sourceCRC)
        {
            _mo = mo;
            _newHeaderCrc = headerCRC;
            _newSourceCrc = sourceCRC;
        }

        #region IUndoableAction2 Members

        public bool CheckUndo()
        {
            return true;
        }

        public bool CheckRedo()
        {
            return true;
        }

        #endregion

        #region IUndoableAction Members

        public string Description
        {
            get { return Strings.CompoundActSourceUpdate; }
        }

        public object Undo()
        {
            bool bMod = false;
            // If the caller already holds the object for modification, it is written directly and
            // storing it is left to that caller; otherwise it is taken and stored here.
            if (!_mo.IsToModify)
            {
                _mo = APEnvironment.ObjectMgr.GetObjectToModify(_mo);
                bMod = true;
            }

            CSourceComponentObject cObj = (CSourceComponentObject)_mo.Object;
            cObj.ChecksumHeaders = _prevHeaderCrc;
            cObj.ChecksumSourceFiles = _prevSourceCrc;

            if (bMod)
            {
                APEnvironment.ObjectMgr.SetObject(_mo, true, null);
            }
            return null;
        }

        public object Redo()
        {
            bool bMod = false;
            if (!_mo.IsToModify)
            {
                _mo = APEnvironment.ObjectMgr.GetObjectToModify(_mo);
                bMod = true;
            }

            CSourceComponentObject cObj = (CSourceComponentObject)_mo.Object;
            // These are read before being overwritten, so a Redo after an Undo again captures the
            // values current at that time.
            _prevHeaderCrc = cObj.ChecksumHeaders;
            _prevSourceCrc = cObj.ChecksumSourceFiles;
            cObj.ChecksumHeaders = _newHeaderCrc;
            cObj.ChecksumSourceFiles = _newSourceCrc;

            if (bMod)
            {
                APEnvironment.ObjectMgr.SetObject(_mo, true, null);
            }
            return null;
        }

        /// <summary>
        /// No merging, so each import stays its own undo step.
        /// </summary>
        public bool Merge(IUndoableAction action)
        {
            return false;
        }

        #endregion
    }
    
}
