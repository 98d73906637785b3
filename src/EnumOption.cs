/*
 * Describes one named field of an enumeration (its FieldInfo, name and value), with a lookup that
 * finds the field holding a given value.
 */
using System.Reflection;

/// <summary>
/// Represents the descriptor of an enumeration field.
/// </summary>
/// <typeparam name="T">The type of the declaring enumeration.</typeparam>
public sealed partial class EnumOption<T> where T: new() {
  /// <summary>
  /// Gets the <see cref="T:System.Reflection.FieldInfo"/> for this descriptor.
  /// </summary>
  /// <returns>
  /// The <see cref="T:System.Reflection.FieldInfo"/> for this descriptor.
  /// </returns>
  public FieldInfo GetField() {
    return this.info;
  }
  /// <summary>Holds the value returned by <see cref="M:GetField" />.</summary>
  private FieldInfo info;

  /// <summary>
  /// Gets the fully qualified name of this descriptor.
  /// </summary>
  /// <value>
  /// The fully qualified name of this descriptor.
  /// </value>
  public string FullName {
    // Uses the type's simple name without namespace, so field Red of enum Color gives Color.Red.
    get { return typeof(T).Name+"."+this.Name; }
  }

  /// <summary>
  /// Gets the name of this descriptor.
  /// </summary>
  /// <value>
  /// The name of this descriptor.
  /// </value>
  public string Name {
    get { return this.name; }
  }
  /// <summary>Holds the value of the <see cref="P:Name" /> property.</summary>
  private string name;

  /// <summary>
  /// Gets the descriptor's value.
  /// </summary>
  /// <value>
  /// The descriptor's value.
  /// </value>
  public T Value {
    get { return this.value; }
  }
  /// <summary>Holds the value of the <see cref="P:Value" /> property.</summary>
  private T value;

  /// <summary>
  /// Gets the descriptor of the enumeration field holding the specified value.
  /// </summary>
  /// <param name="value">The enumeration value to look up.</param>
  /// <returns>The descriptor of the field holding the value.</returns>
  public static EnumOption<T> FromEnumValue(T value) {
    if(!typeof(T).IsEnum) { throw new System.ArgumentException(); }

    // The instance field holding the underlying value has the integer type and is skipped by the
    // IsEnum check.
    foreach(var field in typeof(T).GetFields()) {
      if(!field.FieldType.IsEnum) { continue; }
      var obj = (T)field.GetValue(System.Activator.CreateInstance<T>());
      // Equals is needed because == is not defined for an unconstrained T. The first matching
      // field wins, so of two names sharing a value only one is returned.
      if(object.Equals(obj, value)) { // *NOT* 'obj==value'
        return new EnumOption<T>(field);
      }
    }
    // Reached when no named field holds the value, such as a cast number with no name.
    throw new System.ArgumentException();
  }
} // class EnumOption<T>
