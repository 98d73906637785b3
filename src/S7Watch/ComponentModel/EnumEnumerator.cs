using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace S7Watch.ComponentModel {
	/// <summary>
	/// An enumerator that will enumerate all of the members of a specific enum.
	/// </summary>
	/// <typeparam name="T">
	/// The type of enum to enumerate the members of.
	/// </typeparam>
	class EnumEnumerator<T> : IEnumerator<T> where T : new() {
		/// <summary>
		/// The value yielded by the <see cref="Current"/> property.
		/// </summary>
		private T current;

		/// <summary>
		/// The enum object being enumerated.
		/// </summary>
		private Enum<T> enumObject;

		/// <summary>
		/// The current index of this enumerator.
		/// </summary>
		private int index;

		/// <summary>
		/// Initializes a new instance of the <see cref="EnumEnumerator{T}"/> class.
		/// </summary>
		/// <param name="enumObject">
		/// The <see cref="Enum{T}"/> object whose enumerator to wrap.
		/// </param>
		public EnumEnumerator(Enum<T> enumObject) {
			if(enumObject == null) {
				throw new ArgumentNullException("enumObject");
			}
			this.enumObject = enumObject;
			// -1 places the enumerator before the first member, so the first MoveNext lands on
			// index 0.
			this.index = -1;
		}

		/// <summary>
		/// Gets the current enum value.
		/// </summary>
		public T Current {
			get {
				// Holds default(T) before the first MoveNext and keeps the last value after
				// MoveNext returns false.
				return this.current;
			}
		}

		/// <summary>
		/// Gets the current enum value.
		/// </summary>
		object IEnumerator.Current {
			get {
				return this.current;
			}
		}

		/// <summary>
		/// This enumerator's underlying <see cref="Enum{T}"/> collection.
		/// </summary>
		public Enum<T> Enum {
			get {
				return this.enumObject;
			}
		}

		/// <summary>
		/// Does nothing.
		/// </summary>
		public void Dispose() {
		}

		/// <summary>
		/// Moves the enumerator to the next enum member.
		/// </summary>
		/// <returns>
		/// <b>true</b> if the collection has a next member;
		/// otherwise, <b>false</b>.
		/// </returns>
		public bool MoveNext() {
			// The index is incremented before the bounds check, so it stays past the end once
			// enumeration finishes.
			if((++this.index) >= this.enumObject.Members.Count) {
				return false;
			}
			// The cast selects the positional indexer of Collection; the keyed collection's own
			// indexer takes a T key and would look up by enum value instead.
			this.current = ((System.Collections.ObjectModel.Collection<EnumMember<T>>)this.enumObject.Members)[this.index].Value;
			return true;
		}

		/// <summary>
		/// Resets the position of the enumerator to before the first member.
		/// </summary>
		public void Reset() {
			// Only the position is reset; Current keeps the last value until the next MoveNext.
			this.index = -1;
		}
	}
}
