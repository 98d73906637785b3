/*
 * Splits text into space-separated groups counted from the right end. Only the leftmost group can
 * be short, and it is left-padded to full width.
 */
using System;

public static class StringChunker {
    public static string ChunkDefault(string text) => ChunkBy(text, 4);

    public static string ChunkBy(string text, int unitSize) => ChunkPadded(text, unitSize, ' ');

    public static string ChunkPadded(string text, int unitSize, char paddingChar) {
        int start = 0;
        int count = (int)Math.Ceiling((double)text.Length / unitSize);
        System.Text.StringBuilder sb = new System.Text.StringBuilder(count * (unitSize + 1));

        for (int i = count; i > 0; i--) {
            // Boundaries are measured from the end of the text. For "123456" with size 4, count is
            // 2 and the ends are 2 then 6, giving "  12 3456".
            int end = text.Length - i * unitSize + unitSize;

            if (sb.Length != 0) {
                sb.Append(' ');
            }

            string chunk = text.Substring(start, end - start);
            sb.Append(chunk.PadLeft(unitSize, paddingChar));

            start = end;
        }

        return sb.ToString();
    }
}
