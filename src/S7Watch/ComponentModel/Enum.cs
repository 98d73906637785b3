using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace S7Watch.ComponentModel {
	/// <summary>
	/// A collection of <see cref="EnumMember{T}"/> instances representing all of the
	/// members of a specified enum type.
	/// </summary>
	/// <typeparam name="T">
	/// The enum type to enumerate the members of.
	/// </typeparam>
	/// <remarks>
	/// This class is an alternative to the Enum.GetValues and Enum.GetNames
	/// methods, which only return a list of direct values or names.
	/// </remarks>
	[DebuggerDisplay("{Name}")]
	public class Enum<T> : IEnumerable<T> where T : new() {
		/// <summary>
		/// A value containing all of the members of this enum.
		/// </summary>
		private EnumMemberCollection<T> members;

		/// <summary>
		/// Initializes a new instance of the <see cref="Enum{T}"/> class.
		/// </summary>
		public Enum() {
			// The new() constraint also admits non-enum structs, so the enum requirement can only
			// be checked at run time.
			if(!typeof(T).IsEnum) {
				throw new ArgumentException();
			}

			this.members = new EnumMemberCollection<T>();
			// GetFields returns only public fields: the enum's static members plus its instance
			// value field.
			foreach(var field in typeof(T).GetFields()) {
				// The instance value field is typed as the underlying integer type, not the enum,
				// so this test keeps only the declared members.
				if(field.FieldType.IsEnum) {
					// Members are keyed by value, so two members sharing a value (an alias such as
					// B = A) make this Add throw ArgumentException.
					this.members.Add(field);
				}
			}
		}

		/// <summary>
		/// Gets all of the members of this enum.
		/// </summary>
		public EnumMemberCollection<T> Members {
			get {
				return this.members;
			}
		}

		/// <summary>
		/// Gets the name of the enum without any namespace or type information.
		/// </summary>
		public string Name {
			get {
				return typeof(T).Name;
			}
		}

		/// <summary>
		/// Gets an enumerator that will enumerate the members of this enum.
		/// </summary>
		/// <returns>
		/// An enumerator that will enumerate the members of this enum.
		/// </returns>
		public IEnumerator<T> GetEnumerator() {
			// Each call returns a fresh enumerator over the same member collection.
			return new EnumEnumerator<T>(this);
		}

		/// <summary>
		/// Gets an enumerator that will enumerate the members of this enum.
		/// </summary>
		/// <returns>
		/// An enumerator that will enumerate the members of this enum.
		/// </returns>
		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}
	}
}
