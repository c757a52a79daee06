// Stand-in of the ElreVia host IDE: the message service, printed to the console. Plain in-memory behaviour, not the host itself.
using System;

namespace PELTELOR.ElreVia.Core.Error
{
	public class MessageService : IMessageServiceWithKeys
	{
		public void Error(string message, string key) => Console.WriteLine("Error: " + message);
		public void Error(string message, string key, Exception exception) => Console.WriteLine("Error: " + message + " (" + exception?.Message + ")");
		public void Information(string message, string key) => Console.WriteLine("Information: " + message);
	}
}
