// Stand-in of the ElreVia host IDE: online help topic attribute. Plain in-memory behaviour, not the host itself.
using System;

namespace PELTELOR.ElreVia.Core.OnlineHelp
{
	[AttributeUsage(AttributeTargets.Class)]
	public class AssociatedOnlineHelpTopicAttribute : Attribute
	{
		public AssociatedOnlineHelpTopicAttribute(string topic) { Topic = topic; }
		public string Topic { get; }
	}
}
