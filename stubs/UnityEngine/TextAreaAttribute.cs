// Stand-in for Unity's UnityEngine.TextAreaAttribute: an inspector hint, nothing more.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TextAreaAttribute : Attribute
	{
	}
}
