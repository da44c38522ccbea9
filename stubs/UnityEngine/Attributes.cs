// Stand-in for Unity's engine attributes and exceptions named by the game.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	public class UnassignedReferenceException : Exception
	{
		public UnassignedReferenceException(string message) : base(message) { }
	}
}
