using System;
using System.Collections.ObjectModel;
using System.Reflection;

namespace S7Watch.ComponentModel {
	/// <summary>
	/// A collection of <see cref="EnumMember{T}"/> objects keyed by their underlying
	/// value.
	/// </summary>
	/// <typeparam name="T">
	/// The type of <see cref="EnumMember{T}"/> that is being tracked by this
	/// collection.
	/// </typeparam>
	public class EnumMemberCollection<T> : KeyedCollection<T, EnumMember<T>> where T : new() {
		/// <summary>
		/// Initializes a new instance of the <see cref="EnumMemberCollection&lt;T>"/>
		/// class.
		/// </summary>
		internal EnumMemberCollection() {
		}

		/// <summary>
		/// Adds the specified <see cref="FieldInfo">FieldInfo</see> object as an
		/// <see cref="EnumMember{T}"/> object.
		/// </summary>
		/// <param name="field">
		/// The <see cref="FieldInfo">FieldInfo</see> object to wrap and add to the
		/// collection.
		/// </param>
		/// <returns>
		/// The newly created and added <see cref="EnumMember{T}"/> object.
		/// </returns>
		internal EnumMember<T> Add(FieldInfo field) {
			// The member is built from the field first, so its Value is known before it becomes
			// the key.
			var ret = new EnumMember<T>(field);
			// Throws ArgumentException if another member already has the same value.
			this.Add(ret);
			return ret;
		}

		/// <summary>
		/// Gets the key to use for the specified <see cref="EnumMember{T}"/> object.
		/// </summary>
		/// <param name="item">
		/// The object whose key to retrieve.
		/// </param>
		/// <returns>
		/// The enum value of the specified item.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">
		/// The specified item was null.
		/// </exception>
		protected override T GetKeyForItem(EnumMember<T> item) {
			// The base collection calls this on every insert, so a null item is rejected here.
			if(item == null) {
				throw new ArgumentNullException("item");
			}
			// The key is the enum value itself, so lookups by key search by value rather than by
			// name.
			return item.Value;
		}
	}
}
