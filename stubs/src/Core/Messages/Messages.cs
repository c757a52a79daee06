// Stand-in of the ElreVia host IDE: messages, categories and the message storage (printed to the console). Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PELTELOR.ElreVia.Core.Messages
{
	public enum Severity { Information, Warning, Error }

	public interface IMessage
	{
		short Length { get; }
		long Position { get; }
		Severity Severity { get; }
		Guid ObjectGuid { get; }
		short PositionOffset { get; }
		string Text { get; }
		int ProjectHandle { get; }
	}

	public interface IMessageCategory
	{
		Icon Icon { get; }
		string Text { get; }
	}

	public interface IMessageStorage
	{
		void AddMessage(IMessageCategory category, IMessage message);
		void ClearMessages(IMessageCategory category);
	}

	public class MessageStorage : IMessageStorage
	{
		/// <summary>The messages kept per category, in the order they came.</summary>
		public List<KeyValuePair<IMessageCategory, IMessage>> Messages { get; } = new List<KeyValuePair<IMessageCategory, IMessage>>();

		public void AddMessage(IMessageCategory category, IMessage message)
		{
			Messages.Add(new KeyValuePair<IMessageCategory, IMessage>(category, message));
			Console.WriteLine("[{0}] {1}: {2}", category?.Text, message.Severity, message.Text);
		}

		public void ClearMessages(IMessageCategory category) => Messages.RemoveAll(m => m.Key == category);
	}
}
