using System;
using System.Linq;
using System.Text;

namespace S7Watch {
	/// <summary>
	/// Contains string manipulation utilities.
	/// </summary>
	public static class StringHelper {
		/// <summary>
		/// Partitions a string by leading spaces.
		/// </summary>
		/// <param name="value">
		/// The string to partition.
		/// </param>
		/// <returns>
		/// The result of the operation.
		/// </returns>
		public static string Partition(string value) {
			// Groups of four, padded with spaces.
			return Partition(value, 4);
		}

		/// <summary>
		/// Partitions a string by leading spaces.
		/// </summary>
		/// <param name="value">
		/// The string to partition.
		/// </param>
		/// <param name="partitionSize">
		/// The size of each partition.
		/// </param>
		/// <returns>
		/// The result of the operation.
		/// </returns>
		public static string Partition(string value, int partitionSize) {
			// Padding defaults to a space; the separator between groups is always a space,
			// whatever padding character is used.
			return Partition(value, partitionSize, ' ');
		}

		/// <summary>
		/// Partitions a string by leading padding characters.
		/// </summary>
		/// <param name="value">
		/// The string to partition.
		/// </param>
		/// <param name="partitionSize">
		/// The size of each partition.
		/// </param>
		/// <param name="paddingChar">
		/// The character to use as padding.
		/// </param>
		/// <returns>
		/// The result of the operation.
		/// </returns>
		public static string Partition(string value, int partitionSize, char paddingChar) {
			// Rounded up, so a short leading group is still counted; an empty value gives zero
			// groups and returns an empty string.
			int totalParts = (int)Math.Ceiling((double)value.Length / (double)partitionSize);
			// Room for each group plus one separator, which is one more than the final length
			// needs.
			StringBuilder sb = new StringBuilder(totalParts * (partitionSize + 1));
			int lastEnd = 0;
			for(int x = totalParts; x > 0; --x) {
				// Groups are measured from the end, so only the first group can be short. For
				// example, "123456789" with size 4 gives ends 1, 5 and 9.
				int curEnd = value.Length - (x * partitionSize) + partitionSize;
				// A separator goes before every group except the first.
				if(sb.Length != 0) {
					sb.Append(" ");
				}
				string part = value.Substring(lastEnd, curEnd - lastEnd);
				// Only the short leading group is actually padded; in the example the result is "
				// 1 2345 6789".
				sb.Append(part.PadLeft(partitionSize, paddingChar));
				// The next group starts where this one ended, so no characters are skipped or
				// repeated.
				lastEnd = curEnd;
			}

			return sb.ToString();
		}
	}
}
