/*
 * Gives the attribute's label as its Name, with no change.
 */
using System;

public sealed partial class FieldLabelAttribute
{
	public string GetLabel()
	{
		return Name;
	}
}
