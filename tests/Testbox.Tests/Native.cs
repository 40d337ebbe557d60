using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

internal static unsafe class Native
{
	/// <summary>
	/// A NUL-terminated copy of the text in memory from Module1.@new.
	/// </summary>
	internal static sbyte* Text(string text)
	{
		byte[] bytes = Encoding.GetEncoding(28591).GetBytes(text);
		sbyte* result = (sbyte*)Module1.@new((uint)bytes.Length + 1u);
		Marshal.Copy(bytes, 0, (IntPtr)result, bytes.Length);
		return result;
	}

	internal static string TempPath()
	{
		return Path.Combine(Path.GetTempPath(), "testbox-" + Guid.NewGuid().ToString("N"));
	}
}
