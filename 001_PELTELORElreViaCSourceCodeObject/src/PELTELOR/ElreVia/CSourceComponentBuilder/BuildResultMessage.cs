/*
 * Defines two message types that carry only text and a severity for the host's message list. Both
 * report Position and ProjectHandle as -1, ObjectGuid as Guid.Empty, and Length and PositionOffset
 * as 0, so a message is tied to no object or source position. CComponentMessage falls back to
 * Information when no severity is given, while BuildResultMessage takes it in its public
 * constructor.
 */
using System;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
	[TypeGuid("{7B66BABC-C015-4056-A80A-CEC735C1AC41}")]
	public class CComponentMessage : IMessage
	{
		private string _stMessage;
		/// <summary>
		/// The single-argument constructor relies on this Information default.
		/// </summary>
		private Severity _severity = Severity.Information;

		/// <summary>
		/// Leaves _stMessage null, so Text returns null until a constructor sets it.
		/// </summary>
		internal CComponentMessage()
		{
		}

		public CComponentMessage(string stMessage)
		{
			_stMessage = stMessage;
		}

		public CComponentMessage(string stMessage, Severity severity)
		{
			_stMessage = stMessage;
			_severity = severity;
		}

		#region IMessage Members

		public short Length
		{
			get { return 0; }
		}

		public long Position
		{
			get { return -1; }
		}

		public PELTELOR.ElreVia.Core.Messages.Severity Severity
		{
			get { return _severity; }
		}

		public System.Guid ObjectGuid
		{
			get { return Guid.Empty; }
		}

		public short PositionOffset
		{
			get { return 0; }
		}

		public string Text
		{
			get { return _stMessage; }
		}

		public int ProjectHandle
		{
			get { return -1; }
		}

		#endregion
	}

	[TypeGuid("{93F7CECC-C8F1-4DB6-A4CC-ECC19ABC3999}")]
	public class BuildResultMessage : IMessage
	{
		private string _stMessage;
		/// <summary>
		/// With no initializer, the parameterless constructor leaves this at the enum's zero value.
		/// </summary>
		private Severity _severity;

		internal BuildResultMessage()
		{
		}

		public BuildResultMessage(string stMessage, Severity severity)
		{
			_stMessage = stMessage;
			_severity = severity;
		}

		#region IMessage Members

		public short Length
		{
			get { return 0; }
		}

		public long Position
		{
			get { return -1; }
		}

		public PELTELOR.ElreVia.Core.Messages.Severity Severity
		{
			get { return _severity; }
		}

		public System.Guid ObjectGuid
		{
			get { return Guid.Empty; }
		}

		public short PositionOffset
		{
			get { return 0; }
		}

		public string Text
		{
			get { return _stMessage; }
		}

		public int ProjectHandle
		{
			get { return -1; }
		}

		#endregion
	}
}
