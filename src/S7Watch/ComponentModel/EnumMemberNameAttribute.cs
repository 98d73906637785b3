namespace S7Watch.ComponentModel {
	/// <summary>
	/// Specifies a format name to use for the attributed enum member.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = false)]
	public class EnumMemberNameAttribute : System.Attribute {
		/// <summary>
		/// The name to use for this enum member.
		/// </summary>
		private string name;

		/// <summary>
		/// Initializes a new instance of the <see cref="EnumMemberNameAttribute"/>
		/// class.
		/// </summary>
		/// <param name="name">
		/// The name to use for this enum member.
		/// </param>
		public EnumMemberNameAttribute(string name) {
			// Stored untrimmed; EnumMember trims it and falls back to the field name when the
			// result is empty.
			this.name = name;
		}

		/// <summary>
		/// Gets the name to use for this enum member.
		/// </summary>
		public string Name {
			get {
				// Returns the name exactly as passed to the constructor.
				return this.name;
			}
		}
	}
}
