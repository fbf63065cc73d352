// Stand-in for the script engine's host types that a plug-in uses; the engine itself is not here.
using System;

namespace Produire
{
	/// <summary>A class the engine creates once and whose procedures scripts call.</summary>
	public interface IProduireStaticClass
	{
	}

	/// <summary>Marks a procedure whose subject is the object itself, with the particle given.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class 自分 : Attribute
	{
		public 自分(string particle)
		{
		}
	}

	/// <summary>Marks a parameter taken with the particle と.</summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public class と : Attribute
	{
	}
}
