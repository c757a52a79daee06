/*
 * Floating text editor for a C source code object, binding a syntax edit control to the object's
 * text document. The view caches one meta object. Reads fetch and reuse it, and the first user
 * edit swaps it for a modifiable copy, into which each insert or removal copies the whole editor
 * text. Save hands that copy back to the object manager and clears the cache. Reload clears the
 * cache and refills the control with the change handlers detached, so loading does not count as an
 * edit. Positions exchanged with the host pack a 1-based line and a column, which are converted to
 * and from character offsets in the control.
 */
using System;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.OnlineHelp;
using PELTELOR.ElreVia.Core.Printing;
using PELTELOR.ElreVia.Core.Views;
using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.CSourceCodeObject.Resources;
using PELTELOR.ElreVia.CSourceCodeObject.Printing;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.TextDocument;


namespace PELTELOR.ElreVia.CSourceCodeObject
{
    [TypeGuid("{C801C491-8661-4407-BF00-D32E49458F17}")]
    [AssociatedOnlineHelpTopic("elrevia.chm::/_cds_obj_c_source_code_file.htm")]
    public partial class CSourceTextEditorView : UserControl, IEditorView, IPrintableEx
    {
        /// <summary>
        /// Set while UpdateTextBox fills the control, so OnTextChanged ignores any change events
        /// that filling raises.
        /// </summary>
        bool _programmaticChange;

        /// <summary>
        /// Cached object for ProjectHandle and ObjectGuid, holding either a read-only or a
        /// modifiable copy. It is null until first fetched, and again after SetObject, Reload, or a
        /// Save of a modifiable copy.
        /// </summary>
        private IMetaObject _metaObject;

        public CSourceTextEditorView()
        {
            InitializeComponent();
        }

        public IEditor Editor
        {
            get { return this; }
        }

        public System.Windows.Forms.Control Control
        {
            get { return this; }
        }

        public string Caption
        {
            get
            {
                // Looked up on every access, so a renamed object shows its new name without a
                // reload.
                return APEnvironment.ObjectMgr.GetMetaObjectStub(ProjectHandle, ObjectGuid).Name;
            }
        }

        public string Description
        {
            get { return APEnvironment.ObjectMgr.GetFullName(ProjectHandle, ObjectGuid); }
        }

        public DockingPosition DefaultDockingPosition
        {
            get { return DockingPosition.Float; }
        }

        public DockingPosition PossibleDockingPositions
        {
            get { return DockingPosition.Float; }
        }

        public System.Drawing.Icon SmallIcon
        {
            get { return Resources.Resources.CSourceCode; }
        }

        public System.Drawing.Icon LargeIcon
        {
            get { return Resources.Resources.CSourceCode; }
        }

        public System.Windows.Forms.Control[] Panes
        {
            get { return null; }
        }

        public void GetSelection(out long nPosition, out int nLength)
        {
            nPosition = 0;
            nLength = 0;
            if (_textEditor.Selection.Length > 0)
            {
                var line = _textEditor.Selection[0].StartLine;
                // The column is narrowed to short, the type of the column part that PositionHelper
                // packs.
                var col = (short)(_textEditor.Selection[0].Start - _textEditor.Buffer.GetLineStartOffset(line));
                nPosition = PositionHelper.CombinePosition(line + 1, col);
                nLength = _textEditor.Selection[0].End - _textEditor.Selection[0].Start;
            }
        }

        /// <summary>
        /// Reverses GetSelection: the 1-based line is turned back into a 0-based line, and the
        /// column is added to that line's start offset.
        /// </summary>
        public void Select(long nPosition, int nLength)
        {
            long lLinePosition;
            short shLineColumn;
            PositionHelper.SplitPosition(nPosition, out lLinePosition, out shLineColumn);
            // If the object cannot be read, textDocument is null and the resulting exception is
            // swallowed by the catch below, so the selection stays unchanged.
            var textDocument = GetTextDocument(false);
            bool skipSelectWord = (lLinePosition == 0);
            int line = Math.Max((int)lLinePosition - 1, 0);
            try
            {
                int lineStartOffset = textDocument.GetLineStartOffset(line);
                int charOffset = lineStartOffset + shLineColumn;
                if (nLength > 0)
                {
                    _textEditor.SetSelection(new RangeSelection(charOffset, charOffset + nLength));
                    _textEditor.MoveCaretPosition(charOffset);
                }
                else
                {
                    _textEditor.MoveCaretPosition(charOffset);
                    if (!skipSelectWord)
                    {
                        _textEditor.SelectWord();
                    }
                }
            }
            catch { } // may throw an exception if the range is out of the text
        }

        /// <summary>
        /// Returns null when no meta object can be obtained. With bToModify set, it also replaces a
        /// cached read-only object with a modifiable copy.
        /// </summary>
        public ITextDocument GetTextDocument(bool bToModify)
        {
            IMetaObject metaObject;
            if (bToModify)
            {
                metaObject = this.Editor.GetObjectToModify();
            }
            else
            {
                metaObject = this.Editor.GetObjectToRead();
            }
            if (metaObject == null)
            {
                return null;
            }
            return ((CSourceCodeObject)metaObject.Object).TextDocument;
        }

        public void Mark(long nPosition, int nLength, object tag)
        {
        }

        public void UnmarkAll(object tag)
        {
        }

        /// <summary>
        /// Lines are compared first. On equal lines the column difference is returned, so the
        /// result is a signed distance and not only -1, 0 or 1. Example: same line, columns 7 and 4
        /// give 3.
        /// </summary>
        public int ComparePositions(long nPosition1, long nPosition2)
        {
            long lLinePosition;
            short shLineColumn;
            PositionHelper.SplitPosition(nPosition1, out lLinePosition, out shLineColumn);
            long lLinePosition2;
            short shLineColumn2;
            PositionHelper.SplitPosition(nPosition2, out lLinePosition2, out shLineColumn2);
            if (lLinePosition != lLinePosition2)
            {
                return lLinePosition < lLinePosition2 ? -1 : 1;
            }
            return shLineColumn - shLineColumn2;
        }

        /// <summary>
        /// Commands other than the seven edit GUIDs listed return false.
        /// </summary>
        public bool CanExecuteStandardCommand(Guid commandGuid)
        {
            if (commandGuid == Common.GUID_EDITUNDO)
            {
                return _textEditor.CanUndo;
            }
            else if (commandGuid == Common.GUID_EDITREDO)
            {
                return false; // not available in syntax vsa editor -> will be available with .NET-Control
            }
            else if (commandGuid == Common.GUID_EDITCUT)
            {
                return _textEditor.CanCut;
            }
            else if (commandGuid == Common.GUID_EDITCOPY)
            {
                return _textEditor.CanCopy;
            }
            else if (commandGuid == Common.GUID_EDITPASTE)
            {
                return _textEditor.CanPaste;
            }
            else if (commandGuid == Common.GUID_EDITDELETE)
            {
                return _textEditor.CanDelete;
            }
            else if (commandGuid == Common.GUID_EDITSELECTALL)
            {
                return _textEditor.CanSelect;
            }
            else
                return false;
        }

        /// <summary>
        /// Runs the command without consulting CanExecuteStandardCommand; unknown GUIDs do nothing.
        /// </summary>
        public void ExecuteStandardCommand(Guid commandGuid)
        {
            if (commandGuid == Common.GUID_EDITUNDO)
            {
                _textEditor.Undo();
            }
            else if (commandGuid == Common.GUID_EDITREDO)
            {
                _textEditor.Redo();
            }
            else if (commandGuid == Common.GUID_EDITCUT)
            {
                _textEditor.Cut();
            }
            else if (commandGuid == Common.GUID_EDITCOPY)
            {
                _textEditor.Copy();
            }
            else if (commandGuid == Common.GUID_EDITPASTE)
            {
                _textEditor.Paste();
            }
            else if (commandGuid == Common.GUID_EDITDELETE)
            {
                _textEditor.Delete();
            }
            else if (commandGuid == Common.GUID_EDITSELECTALL)
            {
                _textEditor.SelectAll();
            }
        }

        #region IEditorView-Members
        #region IEditor-Members

        #region Properties
        public int ProjectHandle
        {
            get;
            private set;
        }

        public Guid ObjectGuid
        {
            get;
            private set;
        }
        #endregion // Properties

        /// <summary>
        /// Switching objects drops the cached meta object. The control text is not refreshed until
        /// Reload is called.
        /// </summary>
        public void SetObject(int nProjectHandle, Guid objectGuid)
        {
            this.ProjectHandle = nProjectHandle;
            this.ObjectGuid = objectGuid;
            _metaObject = null;
        }

        public void Reload()
        {
            _metaObject = null;
            UpdateTextBox();
        }

        /// <summary>
        /// Only a modifiable copy is handed back, with bCommit passed through and this editor as
        /// the source, after which the cache is cleared. A cached read-only object is kept.
        /// </summary>
        public void Save(bool bCommit)
        {
            if (_metaObject != null)
            {
                if (_metaObject.IsToModify)
                {
                    APEnvironment.ObjectMgr.SetObject(_metaObject, bCommit, this.Editor);
                    _metaObject = null;
                }
            }
        }

        /// <summary>
        /// Reuses any cached object, which may be a modifiable copy left from an earlier edit.
        /// </summary>
        public IMetaObject GetObjectToRead()
        {
            if (_metaObject == null)
            {
                _metaObject = APEnvironment.ObjectMgr.GetObjectToRead(ProjectHandle, ObjectGuid);
                return _metaObject;
            }
            else
            {
                return _metaObject;
            }
        }

        /// <summary>
        /// A cached read-only object is replaced with a modifiable copy. Any exception from the
        /// object manager yields null, which OnTextChanged answers with a reload.
        /// </summary>
        public IMetaObject GetObjectToModify()
        {
            try
            {
                if (_metaObject == null)
                {
                    _metaObject = APEnvironment.ObjectMgr.GetObjectToModify(ProjectHandle, ObjectGuid);
                    return _metaObject;
                }
                else
                {
                    if (!_metaObject.IsToModify)
                    {
                        _metaObject = APEnvironment.ObjectMgr.GetObjectToModify(ProjectHandle, ObjectGuid);
                        return _metaObject;
                    }
                    else
                    {
                        return _metaObject;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void UpdateTextBox()
        {
            try
            {
                _programmaticChange = true; // avoid modifiy logic in SetText
                // Removing the handlers here and adding them in finally keeps exactly one
                // subscription per handler, including on the first call, when none is attached
                // yet.
                _textEditor.ContentInserted -= OnTextChanged;
                _textEditor.ContentRemoved -= OnTextChanged;
                // An object that does not implement ICSourceCodeObject casts to null and empties
                // the control instead.
                var textObject = GetObjectToRead().Object as ICSourceCodeObject;
                if (textObject == null)
                {
                    ClearContent();
                    return;
                }

                // The text is replaced only when it differs, so reloading unchanged text keeps the
                // undo history and dirty state.
                if (_textEditor.Text != textObject.Text)
                {
                    _textEditor.Text = textObject.Text;
                    // After a replacement the buffer counts as clean, and undo cannot go back past
                    // the loaded text.
                    _textEditor.Buffer.Dirty = false;
                    _textEditor.Buffer.ClearUndoHistory();
                }
            }
            finally
            {
                _textEditor.ContentInserted += OnTextChanged;
                _textEditor.ContentRemoved += OnTextChanged;
                _programmaticChange = false; // avoid modifiy logic in SetText
            }
        }

        private void ClearContent()
        {
            _textEditor.Text = String.Empty;
            _textEditor.Buffer.Dirty = false;
            _textEditor.Buffer.ClearUndoHistory();
        }

        /// <summary>
        /// Each insert or removal copies the whole control text into the modifiable object's
        /// document. The change reaches the object manager only through Save.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs e)
        {
            if (_programmaticChange)
                return;
            IMetaObject metaObject = GetObjectToModify();
            if (metaObject == null)
            {
                // When no modifiable copy can be obtained, the control is refilled from the stored
                // object, which discards the edit.
                Reload();
                return;
            }
            var sourceCode = metaObject.Object as CSourceCodeObject;
            if (sourceCode != null)
            {
                sourceCode.TextDocument.Text = _textEditor.Text;
            }
        }

        #endregion // IEditor-Members

        /// <summary>
        /// Two views are equal when they show the same object in the same project, whichever
        /// control instance each is. GetHashCode combines the same two values.
        /// </summary>
        public override bool Equals(object obj)
        {
            CSourceTextEditorView other = obj as CSourceTextEditorView;
            return other != null
                && this.ProjectHandle == other.ProjectHandle
                && this.ObjectGuid == other.ObjectGuid;
        }

        public override int GetHashCode()
        {
            return this.ProjectHandle.GetHashCode() ^ this.ObjectGuid.GetHashCode();
        }

        #endregion // IEditorView-Members

        #region IPrintableEx-Members

        /// <summary>
        /// Prints from the read-only document. When the object cannot be read, a null document is
        /// passed on.
        /// </summary>
        public IPrintPainterEx CreatePrintPainter(long nPosition, int nLength)
        {
            return new TextPrintPainter(this.GetTextDocument(false), nPosition, nLength);
        }

        #endregion // IPrintableEx-Members
    }
}
