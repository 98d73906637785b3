/*
 * Keyed collection of enum options indexed by each option's Value, so adding a second option with
 * the same value throws; AddField wraps a field as an option.
 */
using System;
using System.Reflection;

public sealed class BindingCollection<T> : System.Collections.ObjectModel.KeyedCollection<T, EnumOption<T>> where T : new()
{
	internal EnumOption<T> AddField(FieldInfo field)
	{
		EnumOption<T> entry = new EnumOption<T>(field);
		this.Add(entry);
		return entry;
	}

	protected override T GetKeyForItem(EnumOption<T> item)
	{
		if (item == null)
			throw new ArgumentNullException("item");
		return item.Value;
	}

}
