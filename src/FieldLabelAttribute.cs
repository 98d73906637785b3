/*
 * Attribute giving a field one label text, returned by GetText.
 */
using System;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public sealed partial class FieldLabelAttribute : S7Watch.ComponentModel.EnumMemberNameAttribute
{
	private string text;
	public FieldLabelAttribute(string text) : base(text)
	{
		this.text = text;
	}
	public string GetText()
	{
		return this.text;
	}
}
