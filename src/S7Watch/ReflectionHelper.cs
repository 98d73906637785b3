using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace S7Watch {
	/// <summary>
	/// Various methods and extensions useful in reflection.
	/// </summary>
	public static class ReflectionHelper {
		/// <summary>
		/// Returns the first attribute in the specified object if one is defined.
		/// </summary>
		/// <param name="provider">
		/// The object whose attributes to retrieve.
		/// </param>
		/// <returns>
		/// The first <see cref="Attribute">Attribute</see> in the specified
		/// <paramref name="provider"/> object, or <b>null</b> if none were found.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// The specified provider was null.
		/// </exception>
		public static Attribute GetAttribute(ICustomAttributeProvider provider) {
			// Attributes inherited from base members are not searched.
			return GetAttribute(provider, false);
		}

		/// <summary>
		/// Returns the first attribute in the specified type that inherits
		/// <see cref="Attribute">Attribute</see>.
		/// </summary>
		/// <param name="provider">
		/// The object whose attributes to retrieve.
		/// </param>
		/// <param name="inherit">
		/// <b>true</b> to search this member's inheritance chain to find the
		/// attributes; otherwise, <b>false</b>.
		/// <para />
		/// This parameter is ignored for properties and events.
		/// <para />
		/// <blockquote style="border-left: 1px solid black; padding-left: 0.5em;">
		///		<p>
		///		This method ignores the inherit parameter for properties and events.
		///		<b>GetCustomAttributes</b> never returns inherited attributes for
		///		properties and events. Properties and events are only returned if they
		///		are defined in the specified member; they are never inherited.
		///		</p>
		/// </blockquote>
		/// </param>
		/// <returns>
		/// The first <see cref="Attribute">Attribute</see> in the specified
		/// <paramref name="provider"/> object, or <b>null</b> if none were found.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// The specified provider was null.
		/// </exception>
		public static Attribute GetAttribute(ICustomAttributeProvider provider, bool inherit) {
			if(provider == null) {
				throw new ArgumentNullException("provider");
			}
			// This overload takes attributes of any type, so the result is whatever comes first in
			// the returned array, not a particular attribute type.
			object[] attributes = provider.GetCustomAttributes(inherit);
			// An unattributed provider gives an empty array; it does not give null.
			if(attributes.Length == 0) {
				return null;
			}
			// The cast holds for members and types, whose custom attributes all derive from
			// Attribute.
			return (Attribute)attributes[0];
		}

		/// <summary>
		/// Returns the first attribute in the specified object if one is defined.
		/// </summary>
		/// <typeparam name="T">
		/// The type of <see cref="Attribute"/> to retrieve.
		/// </typeparam>
		/// <param name="provider">
		/// The object whose attributes to retrieve.
		/// </param>
		/// <returns>
		/// The first instance of type <see cref="Attribute"/> defined in the
		/// specified <paramref name="provider"/> object, or <b>null</b> if no
		/// attributes of type <typeparamref name="T"/> were found.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// The specified provider was null.
		/// </exception>
		public static T GetAttribute<T>(ICustomAttributeProvider provider) where T : Attribute {
			// Same lookup as the two-argument overload, with inheritance not searched.
			return GetAttribute<T>(provider, false);
		}

		/// <summary>
		/// Returns the first attribute in the specified type that inherits
		/// <see cref="Attribute">Attribute</see>.
		/// </summary>
		/// <typeparam name="T">
		/// The type of <see cref="Attribute"/> to retrieve.
		/// </typeparam>
		/// <param name="provider">
		/// The object whose attributes to retrieve.
		/// </param>
		/// <param name="inherit">
		/// <b>true</b> to search this member's inheritance chain to find the
		/// attributes; otherwise, <b>false</b>.
		/// <para />
		/// This parameter is ignored for properties and events.
		/// <para />
		/// <blockquote style="border-left: 1px solid black; padding-left: 0.5em;">
		///		<p>
		///		This method ignores the inherit parameter for properties and events.
		///		<b>GetCustomAttributes</b> never returns inherited attributes for
		///		properties and events. Properties and events are only returned if they
		///		are defined in the specified member; they are never inherited.
		///		</p>
		/// </blockquote>
		/// </param>
		/// <returns>
		/// The first instance of type <see cref="Attribute"/> defined in the
		/// specified <paramref name="provider"/> object, or <b>null</b> if no
		/// attributes of type <typeparamref name="T"/> were found.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// The specified provider was null.
		/// </exception>
		public static T GetAttribute<T>(ICustomAttributeProvider provider, bool inherit) where T : Attribute {
			if(provider == null) {
				throw new ArgumentNullException("provider");
			}
			// Filtering by typeof(T) means derived attribute types also match.
			object[] attributes = provider.GetCustomAttributes(typeof(T), inherit);
			if(attributes.Length == 0) {
				// For an attribute type default(T) is null, so callers must check for null;
				// EnumMember does so before reading Name.
				return default(T);
			}
			// If several attributes of type T are applied, only the first in the array is
			// returned.
			return (T)attributes[0];
		}

		/// <summary>
		/// Returns an enumerable collection containing each attribute defined in the
		/// specified reflectable item.
		/// </summary>
		/// <param name="provider">
		/// The object whose attributes to retrieve.
		/// </param>
		/// <returns>
		/// An instance of <see cref="IEnumerable&lt;Attribute>">
		/// IEnumerable&lt;Attribute></see> containing the attributes.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// The specified provider was null.
		/// </exception>
		public static IEnumerable<Attribute> GetAttributes(ICustomAttributeProvider provider) {
			// Inherited attributes are not included.
			return GetAttributes(provider, false);
		}

		/// <summary>
		/// Returns an enumerable collection containing each attribute defined in the
		/// specified reflectable item that inherits from <see cref="Attribute"/>.
		/// </summary>
		/// <param name="provider">
		/// The object whose attributes to retrieve.
		/// </param>
		/// <param name="inherit">
		/// <b>true</b> to search this member's inheritance chain to find the
		/// attributes; otherwise, <b>false</b>.
		/// <para />
		/// This parameter is ignored for properties and events.
		/// <para />
		/// <blockquote style="border-left: 1px solid black; padding-left: 0.5em;">
		///		<p>
		///		This method ignores the inherit parameter for properties and events.
		///		<b>GetCustomAttributes</b> never returns inherited attributes for
		///		properties and events. Properties and events are only returned if they
		///		are defined in the specified member; they are never inherited.
		///		</p>
		/// </blockquote>
		/// </param>
		/// <returns>
		/// An instance of <see cref="IEnumerable&lt;Attribute>">
		/// IEnumerable&lt;Attribute></see> containing the attributes.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// The specified provider was null.
		/// </exception>
		public static IEnumerable<Attribute> GetAttributes(ICustomAttributeProvider provider, bool inherit) {
			// Because this method is an iterator, the null check runs only when enumeration
			// starts, not when the method is called.
			if(provider == null) {
				throw new ArgumentNullException("provider");
			}
			// The attribute array is read once when enumeration starts; later enumerations read it
			// again.
			object[] attributes = provider.GetCustomAttributes(inherit);
			// Yields in array order; an unattributed provider gives an empty sequence.
			for(int x = 0; x < attributes.Length; ++x) {
				yield return (Attribute)attributes[x];
			}
		}

		/// <summary>
		/// Returns an enumerable collection containing each attribute defined in the
		/// specified reflectable item that inherits from <see cref="Attribute"/>.
		/// </summary>
		/// <typeparam name="T">
		/// The type of <see cref="Attribute"/> to retrieve.
		/// </typeparam>
		/// <param name="provider">
		/// The object whose attributes to retrieve.
		/// </param>
		/// <returns>
		/// An instance of <see cref="IEnumerable&lt;Attribute>">
		/// IEnumerable&lt;Attribute></see> containing the retrieved attributes.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// The specified provider was null.
		/// </exception>
		public static IEnumerable<T> GetAttributes<T>(ICustomAttributeProvider provider) where T : Attribute {
			// Inherited attributes are not included.
			return GetAttributes<T>(provider, false);
		}

		/// <summary>
		/// Returns an enumerable collection containing each attribute defined in the
		/// specified reflectable item that inherits from <see cref="Attribute"/>.
		/// </summary>
		/// <typeparam name="T">
		/// The type of <see cref="Attribute"/> to retrieve.
		/// </typeparam>
		/// <param name="provider">
		/// The object whose attributes to retrieve.
		/// </param>
		/// <param name="inherit">
		/// <b>true</b> to search this member's inheritance chain to find the
		/// attributes; otherwise, <b>false</b>.
		/// <para />
		/// This parameter is ignored for properties and events.
		/// <para />
		/// <blockquote style="border-left: 1px solid black; padding-left: 0.5em;">
		///		<p>
		///		This method ignores the inherit parameter for properties and events.
		///		<b>GetCustomAttributes</b> never returns inherited attributes for
		///		properties and events. Properties and events are only returned if they
		///		are defined in the specified member; they are never inherited.
		///		</p>
		/// </blockquote>
		/// </param>
		/// <returns>
		/// An instance of <see cref="IEnumerable&lt;Attribute>">
		/// IEnumerable&lt;Attribute></see> containing the retrieved attributes.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// The specified provider was null.
		/// </exception>
		public static IEnumerable<T> GetAttributes<T>(ICustomAttributeProvider provider, bool inherit) where T : Attribute {
			// As an iterator, this also defers the null check until the first MoveNext.
			if(provider == null) {
				throw new ArgumentNullException("provider");
			}
			// Matches T and any attribute derived from it.
			object[] attributes = provider.GetCustomAttributes(typeof(T), inherit);
			for(int x = 0; x < attributes.Length; ++x) {
				yield return (T)attributes[x];
			}
		}

		/// <summary>
		/// Returns whether an instance of <typeparamref name="T"/> is defined on the
		/// specified object.
		/// </summary>
		/// <typeparam name="T">
		/// The type of attribute to check for.
		/// </typeparam>
		/// <param name="provider">
		/// The object whose attributes to check.
		/// </param>
		/// <returns>
		/// <b>true</b> if an attribute of type <typeparamref name="T"/> is defined
		/// in the <paramref name="provider"/> object; otherwise, <b>false</b>.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// The specified provider was null.
		/// </exception>
		public static bool IsDefined<T>(ICustomAttributeProvider provider) {
			// Only the member itself is checked; attributes inherited from base members are
			// ignored.
			return IsDefined<T>(provider, false);
		}

		/// <summary>
		/// Returns whether an instance of <typeparamref name="T"/> is defined on the
		/// specified object.
		/// </summary>
		/// <typeparam name="T">
		/// The type of attribute to check for.
		/// </typeparam>
		/// <param name="provider">
		/// The object whose attributes to check.
		/// </param>
		/// <param name="inherit">
		/// <b>true</b> to search this member's inheritance chain to find the
		/// attributes; otherwise, <b>false</b>.
		/// <para />
		/// This parameter is ignored for properties and events.
		/// <para />
		/// <blockquote style="border-left: 1px solid black; padding-left: 0.5em;">
		///		<p>
		///		This method ignores the inherit parameter for properties and events.
		///		<b>GetCustomAttributes</b> never returns inherited attributes for
		///		properties and events. Properties and events are only returned if they
		///		are defined in the specified member; they are never inherited.
		///		</p>
		/// </blockquote>
		/// </param>
		/// <returns>
		/// <b>true</b> if an attribute of type <typeparamref name="T"/> is defined
		/// in the <paramref name="provider"/> object; otherwise, <b>false</b>.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// The specified provider was null.
		/// </exception>
		public static bool IsDefined<T>(ICustomAttributeProvider provider, bool inherit) {
			// Unlike the others, T is unconstrained here; the type is passed straight to the
			// provider's IsDefined check.
			if(provider == null) {
				throw new ArgumentNullException("provider");
			}
			// Answers without creating attribute instances, unlike the GetAttribute lookups.
			return provider.IsDefined(typeof(T), inherit);
		}
	}
}
