/*
 * Lists each field of enum T as a new bindable EnumMember.
 */
using System;
using System.ComponentModel;

namespace S7Watch.ComponentModel {
	public class EnumBindingList<T> : BindingList<EnumMember<T>> where T : new() {
		public EnumBindingList() {
			if(!typeof(T).IsEnum) {
				throw new ArgumentException();
			}

			// Enum<T> keys members by value, so aliased values throw ArgumentException.
			foreach(var e in new Enum<T>().Members) {
				this.Add(new EnumMember<T>(e.Field));
			}
		}
	}
}
