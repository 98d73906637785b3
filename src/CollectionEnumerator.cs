/*
 * Walks the entity list of an EnumItemSource by index and yields the Value of each entry, so
 * callers get plain values rather than the entry wrappers.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements a generic enumerator to enumerate the items of an
/// enum item source object.
/// </summary>
/// <typeparam name="T">The type of items of the enum item source to enumerate.</typeparam>
internal sealed class CollectionEnumerator<T>: IEnumerator<T> where T: new()  {
  /// <summary>
  /// Refers to the enumerator's current item.
  /// </summary>
  private T current;

  /// <summary>
  /// Refers to the source of items to be enumerated.
  /// </summary>
  private EnumItemSource<T> entities;

  /// <summary>
  /// The index of the enumerator's current element.
  /// </summary>
  private int position;

  /// <summary>
  /// Initializes a new instance of the <see cref="CollectionEnumerator&lt;T&gt;"/> class.
  /// </summary>
  /// <param name="list">The item source to enumerate.</param>
  public CollectionEnumerator(EnumItemSource<T> list) {
    if(list==null) {
      throw new ArgumentNullException("list");
    }
    this.entities = list;
    // Starting before the first element makes the first MoveNext land on index 0, as the
    // enumerator contract requires.
    this.position = -1;
  }

  #region IEnumerator<T> Members

  /// <summary>
  /// Gets the currect element of this enumerator.
  /// </summary>
  /// <value>
  /// The currect element of the enumerator.
  /// </value>
  public T Current {
    get { return this.current; }
  }

  /// <summary>
  /// Gets the enumerator's item source object.
  /// </summary>
  /// <returns>
  /// The item source object this enumerator is bound to.
  /// </returns>
  public EnumItemSource<T> GetSource() {
    return this.entities;
  }

  #endregion // IEnumerator<T> Members

  #region IDisposable Members

  /// <summary>
  /// Releases resources held by the enumerator.
  /// </summary>
  public void Dispose() {
  }

  #endregion // IDisposable Members

  #region IEnumerator Members

  /// <summary>
  /// Gets the currect element of this enumerator.
  /// </summary>
  /// <value>
  /// The currect element of the enumerator.
  /// </value>
  object IEnumerator.Current {
    get { return this.current; }
  }

  /// <summary>
  /// Moves this enumerator to the next item.
  /// </summary>
  /// <returns>True if there are more elements, or false when
  /// the end of the collection of items has been reached.</returns>
  public bool MoveNext() {
    position = position+1;
    // The list is fetched and counted on every step, so changes during enumeration are seen. For a
    // two-entry list the calls return true at positions 0 and 1 and false at 2.
    if(position>=entities.GetEntityList().Count) {
      // Past the end, position keeps growing with each further call, and current still holds the
      // last value read.
      return false;
    }
    current = entities.GetEntityList()[position].Value;
    return true;
  }

  /// <summary>
  /// Resets this enumerator to its initial state.
  /// </summary>
  public void Reset() {
    // Only the position is reset; Current keeps the last value until the next successful MoveNext.
    position = -1;
  }

  #endregion // IEnumerator Members
} // class CollectionEnumerator<T>
