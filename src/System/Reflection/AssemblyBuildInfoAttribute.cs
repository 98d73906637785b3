using System.Globalization;

namespace System.Reflection
{
    /// <summary>
    /// Defines assembly build information.
    /// </summary>
    [AttributeUsage( AttributeTargets.Assembly, AllowMultiple = false, Inherited = false )]
    internal sealed class AssemblyBuildInfoAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyBuildInfoAttribute"/> type.
        /// </summary>
        /// <param name="buildDate">Build date formatted using roundtrip date time</param>
        /// <param name="buildNumber">Build number</param>
        public AssemblyBuildInfoAttribute( string buildDate, int buildNumber )
        {
            this.buildDate = DateTime.ParseExact( buildDate, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind );
            this.buildNumber = buildNumber;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssemblyBuildInfoAttribute"/> type.
        /// </summary>
        /// <param name="buildDate">Build date formatted using roundtrip date time</param>
        /// <param name="buildNumber">Build number</param>
        /// <param name="buildId">Build identification</param>
        public AssemblyBuildInfoAttribute( string buildDate, int buildNumber, string buildId )
            : this( buildDate, buildNumber )
        {
            this.buildId = buildId;
        }

        /// <summary>
        /// Gets the build date.
        /// </summary>
        public DateTime BuildDate
        {
            get { return this.buildDate; }
        }

        /// <summary>
        /// Gets the build number.
        /// </summary>
        public int BuildNumber
        {
            get { return this.buildNumber; }
        }

        /// <summary>
        /// Gets optional build identification.
        /// </summary>
        public string BuildId
        {
            get { return this.buildId; }
        }

        /// <summary>
        /// Field for <see cref="BuildDate"/> property.
        /// </summary>
        private readonly DateTime buildDate;

        /// <summary>
        /// Field for <see cref="BuildNumber"/> property.
        /// </summary>
        private readonly int buildNumber;

        /// <summary>
        /// Field for <see cref="BuildId"/> property.
        /// </summary>
        private readonly string buildId;
    }
}
