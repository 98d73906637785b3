using System;
using System.Diagnostics;
using System.Reflection;

namespace S7Watch.ComponentModel {
	/// <summary>
	/// A record representing a member of an enumerable type (enum).
	/// </summary>
	/// <typeparam name="T">
	/// The type of the member.
	/// </typeparam>
	[DebuggerDisplay("{Name}")]
	public class EnumMember<T> where T : new() {
		/// <summary>
		/// The underlying <see cref="System.Reflection.FieldInfo">FieldInfo</see>
		/// object.
		/// </summary>
		private FieldInfo field;
		/// <summary>
		/// The name assigned to the enum value.
		/// </summary>
		private string name;
		/// <summary>
		/// The numeric value assigned to the enum member.
		/// </summary>
		private T value;

		/// <summary>
		/// Initializes a new instance of the <see cref="EnumMember&lt;T>"/> class.
		/// </summary>
		/// <param name="field">
		/// The <see cref="System.Reflection.FieldInfo">FieldInfo</see> object to
		/// wrap with this instance.
		/// </param>
		internal EnumMember(FieldInfo field) {
			// Also used by the keyed collection and the binding list, which both pass fields read
			// from typeof(T).
			if(field == null) {
				throw new ArgumentNullException("field");
			}
			if(!typeof(T).IsEnum) {
				throw new ArgumentException();
			}

			this.field = field;
			// Enum members are static fields, so the target passed to GetValue is ignored; for an
			// enum default(T) is never null, so new T() is not reached.
			this.value = (T)field.GetValue(default(T) != null ? default(T) : new T());
			// Only the attribute declared directly on the field is read; inheritance is not
			// searched.
			EnumMemberNameAttribute attr = ReflectionHelper.GetAttribute<EnumMemberNameAttribute>(field);
			if(attr != null) {
				this.name = attr.Name.Trim();
				// A name that is blank or all whitespace counts as missing, so the field name is
				// used instead.
				if(this.name.Length == 0) {
					this.name = null;
				}
			}

			this.name = this.name ?? field.Name;
		}

		/// <summary>
		/// Gets the underlying <see cref="System.Reflection.FieldInfo">FieldInfo</see>
		/// object that this instance wraps.
		/// </summary>
		public FieldInfo Field {
			get {
				return this.field;
			}
		}

		/// <summary>
		/// Gets the full name of this enum member.
		/// </summary>
		[System.Reflection.Obfuscation(StripAfterObfuscation = true)]
		public virtual string FullName {
			get {
				// Built from the display name, not the field name; for example, field Red with
				// display name "Dark red" on enum Color gives "Color.Dark red".
				return typeof(T).Name + "." + this.Name;
			}
		}

		/// <summary>
		/// Gets the name assigned to this enum member.
		/// </summary>
		[System.Reflection.Obfuscation(StripAfterObfuscation = true)]
		public virtual string Name {
			get {
				return this.name;
			}
		}

		/// <summary>
		/// Gets the numeric value assigned to this enum member.
		/// </summary>
		[System.Reflection.Obfuscation(StripAfterObfuscation = true)]
		public T Value {
			get {
				return this.value;
			}
		}

		/// <summary>
		/// Gets the enum member of type <typeparamref name="T"/> that has the specified
		/// value assigned to it.
		/// </summary>
		/// <param name="value">
		/// The enum value whose member to retrieve.
		/// </param>
		/// <returns>
		/// The enum member that has a value equal to the specified value.
		/// </returns>
		/// <exception cref="System.ArgumentException">
		/// There was no member with a value equal to the specified
		/// <paramref name="value"/>.
		/// </exception>
		public static EnumMember<T> Of(T value) {
			// Same run-time enum check as the constructor, because the generic constraint cannot
			// express it.
			if(!typeof(T).IsEnum) {
				throw new ArgumentException();
			}
			// Linear scan over the declared fields; a new EnumMember is created on every call.
			foreach(var field in typeof(T).GetFields()) {
				if(field.FieldType.IsEnum) {
					var iValue = (T)field.GetValue(default(T) != null ? default(T) : new T());
					// The first field with an equal value wins, so an alias returns whichever
					// member is listed first.
					if(object.Equals(iValue, value)) {
						return new EnumMember<T>(field);
					}
				}
			}

			// Also reached for values with no declared member, such as combined flags or
			// out-of-range casts.
			throw new ArgumentException();
		}
	}
}
