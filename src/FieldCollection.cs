/*
 * Indexes EnumItem<T> wrappers of reflected fields by each item's Value; AddField builds one, and
 * a key already present makes the base Add throw.
 */
using System;
using System.Reflection;

public sealed class FieldCollection<T> : System.Collections.ObjectModel.KeyedCollection<T, EnumItem<T>>
	where T : new()
{
	internal EnumItem<T> AddField(FieldInfo fieldInfo)
	{
		EnumItem<T> enumItem = new EnumItem<T>(fieldInfo);
		base.Add(enumItem);
		return enumItem;
	}

	protected override T GetKeyForItem(EnumItem<T> item)
	{
		if (item == null)
			throw new ArgumentNullException("The argument \"item\" may not be null.");

		return item.Value;
	}
}
