// Stand-in for the two Win32 file calls the module makes, over System.IO.
using System.IO;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct _SECURITY_ATTRIBUTES
{
}

internal partial class Module1
{
	/// <summary>
	/// Nonzero on success; 0 when the path exists or its parent directory does not.
	/// </summary>
	internal static unsafe int CreateDirectoryW(char* lpPathName, _SECURITY_ATTRIBUTES* lpSecurityAttributes)
	{
		string path = Path.GetFullPath(new string(lpPathName));
		if (Directory.Exists(path) || File.Exists(path) || !Directory.Exists(Path.GetDirectoryName(path)))
		{
			return 0;
		}
		Directory.CreateDirectory(path);
		return 1;
	}

	internal static unsafe int DeleteFileW(char* lpFileName)
	{
		string path = new string(lpFileName);
		if (!File.Exists(path))
		{
			return 0;
		}
		File.Delete(path);
		return 1;
	}
}
