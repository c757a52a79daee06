/*
 * Adapts a CDiagnostic into an IMessage. The diagnostic's line becomes Position and its column
 * becomes PositionOffset, and its warning and error flags are mapped to a Severity. The project
 * handle and object guid given at construction are passed through unchanged.
 */
using System;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.SharpedClang;

namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
	[TypeGuid("{734488DB-E1D8-4952-88CC-87A575E5ECD3}")]
	public class DiagnosticMessage : IMessage
	{
		private Guid _objectGuid = System.Guid.Empty;
		private CDiagnostic _diagnostic;
		int _projectHandle;

		internal DiagnosticMessage()
		{
		}

		public DiagnosticMessage(CDiagnostic diagnostic, int projectHandle, Guid objectGuid)
		{
			_diagnostic = diagnostic;
			_objectGuid = objectGuid;
			_projectHandle = projectHandle;
		}

		#region IMessage Members

		public short Length
		{
			get { return 0; }
		}

		public long Position
		{
			get { return _diagnostic.Line; }
		}

		public Severity Severity
		{
			get
			{
				// The warning flag is tested first, so a diagnostic flagged as both reports
				// Warning; one with neither flag reports Information.
				if (_diagnostic.IsWarning)
					return Severity.Warning;

				if (_diagnostic.IsError)
					return Severity.Error;
				
				return Severity.Information;
			}
		}

		public Guid ObjectGuid
		{
			get { return _objectGuid; }
		}

		public short PositionOffset
		{
			// The cast to short keeps only the low 16 bits, so columns above 32767 do not come
			// through as their real value.
			get { return (short)_diagnostic.Column; }
		}

		public string Text
		{
			get 
			{
				// Without an object guid, the file is appended in parentheses; for example,
				// message "undeclared" in file "main.c" gives "undeclared (main.c)".
				if(ObjectGuid != Guid.Empty)
					return _diagnostic.Message;

				return string.Format("{0} ({1})", _diagnostic.Message, _diagnostic.File);
			}
		}

		public int ProjectHandle
		{
			get { return _projectHandle; }
		}

		#endregion
	}
}
