using System;
using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// A list of watch nodes that keeps every node synchronized with the owner's invoke target.
/// </summary>
public sealed class WatchNodeBindingList : BindingList<S7Watch.WatchNode>
{
	private ISynchronizedSource owner;

	public WatchNodeBindingList(ISynchronizedSource owner)
	{
		this.owner = owner;
		// Subscribing here makes every node pick up the owner's invoke target again whenever the
		// owner raises this event, not only when the list changes.
		owner.AddSystemHandler(new EventHandler(SynchronizeForm_SynchronizeInvoke));
	}

	void SynchronizeForm_SynchronizeInvoke(object sender, EventArgs e)
	{
		this.UpdateSynchronizeInvoke();
	}

	protected override void OnListChanged(ListChangedEventArgs e)
	{
		// Nodes are updated before listeners are notified, so a handler that reads a node
		// already sees the current target.
		UpdateSynchronizeInvoke();
		base.OnListChanged(e);
	}

	void UpdateSynchronizeInvoke()
	{
		for (int i = 0; i < this.Count; i++)
		{
			// This goes over every item on each change, so the cost grows with the list length.
			this.Items[i].SynchronizeInvoke = this.owner.SynchronizeInvoke;
		}
	}
}

/// <summary>
/// A class to enumerate/parse an enum type and enumerate its values.
/// </summary>
public sealed class EnumCollection<T> : IEnumerable<T>
	where T : new()
{
	private FieldCollection<T> _list;

	public EnumCollection()
		: base()
	{
		// argh. Generic enum constraint is not supported.
		//
		if (!typeof(T).IsEnum)
		{
			// The constraint cannot express "enum", so a non-enum T is rejected at run time.
			throw new ArgumentException();
		}
		_list = new FieldCollection<T>();

		foreach (System.Reflection.FieldInfo field in typeof(T).GetFields())
		{
			// This skips any public static field whose type is not an enum.
			if (field.FieldType.IsEnum)
			{
				_list.AddField(field);
			}
		}
	}

	/// <summary>
	/// Each element of the enumeration.
	/// </summary>
	public FieldCollection<T> GetRegistry()
	{
		return _list;
	}

	/// <summary>
	/// Returns a human name for this enumeration.
	/// </summary>
	public string GetTypeName()
	{
		return typeof(T).Name;
	}

	/// <summary>
	/// Gets an enumerator over the values of the enumeration.
	/// </summary>
	public System.Collections.Generic.IEnumerator<T> GetEnumerator()
	{
		return new EnumEnumerator<T>(this);
	}

	/// <summary>
	/// Gets a non-generic enumerator over the values of the enumeration.
	/// </summary>
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}
}
