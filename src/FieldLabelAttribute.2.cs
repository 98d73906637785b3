using System;

/// <summary>
/// Each field can carry at most one label; only fields may be marked.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public sealed class FieldLabelAttribute : Attribute
{
	string _label;

	public FieldLabelAttribute(string label)
	{
		_label = label;
	}

	public string GetLabel()
	{
		return _label;
	}
}
