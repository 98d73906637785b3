/*
 * Builds a bindable list with a new EnumItem for each entry in the EnumCollection registry, and
 * rejects any non-enum T.
 */
using System;
using System.ComponentModel;

public sealed class EnumBindingList<T> : BindingList<EnumItem<T>> where T : new() {
    public EnumBindingList() {
        if (!typeof(T).IsEnum) {
            throw new ArgumentException();
        }

        foreach (EnumItem<T> item in new EnumCollection<T>().GetRegistry()) {
            Add(new EnumItem<T>(item.GetValue()));
        }
    }
}
