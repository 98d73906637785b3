/*
 * Reads custom attributes from any reflection provider passed in. Each overload without an inherit
 * flag forwards to its twin with inherit set to false, and every twin rejects a null provider
 * before querying it. The single-attribute methods query GetCustomAttributes once and return
 * element zero or null. The sequence methods are iterators, so their query and null check run only
 * when enumeration begins, and they run again for each new enumeration. IsDefined answers the
 * presence question through the provider's own IsDefined.
 */
using System;
using System.Reflection;

/// <summary>
/// Attribute utilities class.
/// </summary>
/// <remarks>
/// This class contains helper methods for working with attributes.
/// There are two primary groups:
/// GetAttribute
/// GetAttributes
/// The Attribute value are retrieved with an ICustomAttributeProvider value.
/// See the System.Reflection Namespace documentation for more information.
/// </remarks>
public static class AttributeExtensions
{
    /// <summary>
    /// Get an attribute for a specified value.
    /// </summary>
    /// <param name="e">A member.</param>
    /// <returns>The first custom attribute, or null if there is none.</returns>
    public static Attribute GetAttribute(ICustomAttributeProvider e)
    {
        // Forwards with inherit false, so only attributes declared directly on e are considered.
        return GetAttribute(e, false);
    }

    /// <summary>
    /// Get the attribute from a ICustomAttributeProvider.
    /// </summary>
    /// <param name="e">A ICustomAttributeProvider instance.</param>
    /// <param name="inherit">true to search this member's inheritance chain to find the attributes; otherwise, false. This parameter is ignored for properties and events.</param>
    /// <returns>The first custom attribute, or null if there is none.</returns>
    /// <exception cref="ArgumentNullException">e is null.</exception>
    public static Attribute GetAttribute(ICustomAttributeProvider e, bool inherit)
    {
        if (e == null)
        {
            throw new ArgumentNullException(nameof(e));
        }

        // The unfiltered query yields an object array holding every custom attribute on e, which
        // is why the element is cast below.
        var attributes = e.GetCustomAttributes(inherit);
        // An empty array means e carries no attributes, and that is reported as null rather than
        // as an exception.
        if (attributes.Length == 0)
        {
            return null;
        }

        // First means first in the order the provider returned the array.
        return (Attribute)attributes[0];
    }

    /// <summary>
    /// Get an attribute of type `T` from a ICustomAttributeProvider.
    /// </summary>
    /// <typeparam name="T">An attribute type.</typeparam>
    /// <param name="e">A ICustomAttributeProvider instance.</param>
    /// <param name="inherit">true to search this member's inheritance chain to find the attributes; otherwise, false. This parameter is ignored for properties and events.</param>
    /// <returns>The first custom attribute of the specified type.</returns>
    /// <exception cref="ArgumentNullException">e is null.</exception>
    public static T GetAttribute<T>(ICustomAttributeProvider e, bool inherit) where T : Attribute
    {
        if (e == null)
        {
            throw new ArgumentNullException(nameof(e));
        }

        // Passing typeof(T) lets the provider do the filtering, so every element returned is
        // assignable to T and the cast below holds.
        var attributes = e.GetCustomAttributes(typeof(T), inherit);
        if (attributes.Length == 0)
        {
            // T is constrained to Attribute, a reference type, so default(T) is null here.
            return default(T);
        }

        return (T)attributes[0];
    }

    /// <summary>
    /// Get the attributes from a ICustomAttributeProvider.
    /// </summary>
    /// <param name="e">A ICustomAttributeProvider instance.</param>
    /// <returns>A sequence containing the custom attributes applied to e.</returns>
    public static System.Collections.Generic.IEnumerable<Attribute> GetAttributes(ICustomAttributeProvider e)
	{
		// Forwards with inherit false, matching the single-attribute overload.
		return GetAttributes(e, false);
	}

    /// <summary>
    /// Get the attributes from a ICustomAttributeProvider.
    /// </summary>
    /// <param name="e">A ICustomAttributeProvider instance.</param>
    /// <param name="inherit">true to search this member's inheritance chain to find the attributes; otherwise, false. This parameter is ignored for properties and events.</param>
    /// <returns>A sequence containing the custom attributes applied to e.</returns>
    /// <exception cref="ArgumentNullException">e is null.</exception>
    public static System.Collections.Generic.IEnumerable<Attribute> GetAttributes(ICustomAttributeProvider e, bool inherit)
    {
        // Because this method is an iterator, this check runs on the first MoveNext rather than at
        // the call, so a null e throws where the sequence is first enumerated.
        if (e == null)
        {
            throw new ArgumentNullException(nameof(e));
        }

        var attributes = e.GetCustomAttributes(inherit);
        // foreach applies an explicit cast from object to Attribute on each array element as it is
        // yielded.
        foreach (Attribute attribute in attributes)
        {
            yield return attribute;
        }
    }

    /// <summary>
    /// Get the attributes of type `T` from a ICustomAttributeProvider.
    /// </summary>
    /// <typeparam name="T">An attribute type.</typeparam>
    /// <param name="e">A ICustomAttributeProvider instance.</param>
    /// <param name="inherit">true to search this member's inheritance chain to find the attributes; otherwise, false. This parameter is ignored for properties and events.</param>
    /// <returns>A sequence containing the custom attributes of type T applied to e.</returns>
    /// <exception cref="ArgumentNullException">e is null.</exception>
    public static System.Collections.Generic.IEnumerable<T> GetAttributes<T>(ICustomAttributeProvider e, bool inherit) where T : Attribute
    {
        // As in the non-generic iterator, this check is deferred until enumeration starts.
        if (e == null)
        {
            throw new ArgumentNullException(nameof(e));
        }

        var attributes = e.GetCustomAttributes(typeof(T), inherit);
        // The array is already filtered by typeof(T), so the per-element cast to T that foreach
        // performs matches every element.
        foreach (T attribute in attributes)
        {
            yield return attribute;
        }
    }

    /// <summary>
    /// Determines whether an attribute of type `T` is defined on the specified member.
    /// </summary>
    /// <typeparam name="T">The attribute type.</typeparam>
    /// <param name="member">A ICustomAttributeProvider instance.</param>
    /// <returns>true if an attribute of type T is defined; otherwise, false.</returns>
    public static bool IsDefined<T>(ICustomAttributeProvider member)
	{
		// Forwards with inherit false, so inherited attributes are not counted.
		return IsDefined<T>(member, false);
	}

    /// <summary>
    /// Determines whether an attribute of type `T` is defined on the specified member.
    /// </summary>
    /// <typeparam name="T">The attribute type.</typeparam>
    /// <param name="member">A ICustomAttributeProvider instance.</param>
	/// <param name="inherit">true to search this member's inheritance chain to find the attributes; otherwise, false. This parameter is ignored for properties and events.</param>
    /// <returns>true if an attribute of type T is defined; otherwise, false.</returns>
    /// <exception cref="ArgumentNullException">member is null.</exception>
    public static bool IsDefined<T>(ICustomAttributeProvider member, bool inherit)
    {
        if (member == null)
        {
            throw new ArgumentNullException(nameof(member));
        }

        // Delegates to the provider's own IsDefined with the type object of T; unlike the other
        // generic methods, T carries no Attribute constraint here.
        return member.IsDefined(typeof(T), inherit);
	}
}
