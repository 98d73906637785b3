/*
 * Attribute giving a field one label text, returned by GetText.
 */
using System;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public sealed class FieldLabelAttribute : Attribute
{
	private string text;
	public FieldLabelAttribute(string text)
	{
		this.text = text;
	}
	public string GetText()
	{
		return this.text;
	}
}
