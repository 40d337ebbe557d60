// Stand-in for the MSVC C runtime: operator new and delete, memchr, FILE byte I/O over a .NET
// FileStream, the clock, sqrt and the invalid-parameter end.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// FILE: buffer slots 0-11 stay zero (no buffering), pushback flag at 12, stream number at 16,
/// pushed-back byte at 20.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct _iobuf
{
}

/// <summary>
/// Nine ints: sec, min, hour, mday, mon, year, wday, yday, isdst.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct tm
{
}

internal partial class Module1
{
	private static readonly object mappingLock = new object();

	private static long nextMapping = 0x10000000L;

	private static readonly List<FileStream> openFiles = new List<FileStream>();

	private static unsafe tm* localTime;

	[DllImport("libc")]
	private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

	[DllImport("libc")]
	private static extern int munmap(IntPtr addr, UIntPtr length);

	/// <summary>
	/// Zero-filled memory below 2 GB, so that (int)p keeps the whole address. The mapping's length
	/// sits in the 16 bytes before the returned pointer.
	/// </summary>
	internal static unsafe void* @new(uint size)
	{
		ulong length = size + 16UL;
		lock (Module1.mappingLock)
		{
			for (int attempt = 0; attempt < 256; attempt++)
			{
				// Read and write, private and anonymous; the hint is only a hint.
				IntPtr mapping = Module1.mmap(new IntPtr(Module1.nextMapping), new UIntPtr(length), 3, 34, -1, IntPtr.Zero);
				if (mapping == new IntPtr(-1))
				{
					break;
				}
				if ((long)mapping + (long)length <= int.MaxValue)
				{
					Module1.nextMapping = (long)mapping + (long)length;
					*(long*)mapping = (long)length;
					return (void*)((long)mapping + 16);
				}
				Module1.munmap(mapping, new UIntPtr(length));
				Module1.nextMapping = 0x10000000L + (attempt + 1) * 0x400000L;
			}
		}
		throw new OutOfMemoryException();
	}

	internal static unsafe void delete(void* pointer)
	{
		if (pointer != null)
		{
			long* mapping = (long*)((long)pointer - 16);
			Module1.munmap((IntPtr)mapping, new UIntPtr((ulong)*mapping));
		}
	}

	internal static unsafe void* memchr(sbyte* _Buf, int _Val, uint _MaxCount)
	{
		for (uint index = 0u; index < _MaxCount; index += 1u)
		{
			if (_Buf[index] == (sbyte)_Val)
			{
				return _Buf + index;
			}
		}
		return null;
	}

	internal static void _invalid_parameter_noinfo()
	{
		throw new ArgumentException("Invalid parameter passed to a C runtime function.");
	}

	/// <summary>
	/// Modes r, w and a, each with b and +; null when the file cannot be opened.
	/// </summary>
	internal static unsafe _iobuf* fopen(sbyte* _Filename, sbyte* _Mode)
	{
		string mode = new string(_Mode);
		bool update = mode.IndexOf('+') >= 0;
		FileMode fileMode = mode[0] == 'r' ? FileMode.Open : mode[0] == 'w' ? FileMode.Create : FileMode.OpenOrCreate;
		FileAccess access = update ? FileAccess.ReadWrite : mode[0] == 'r' ? FileAccess.Read : FileAccess.Write;
		FileStream stream;
		try
		{
			stream = new FileStream(new string(_Filename), fileMode, access, FileShare.ReadWrite);
		}
		catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
		{
			return null;
		}
		if (mode[0] == 'a')
		{
			stream.Seek(0L, SeekOrigin.End);
		}
		_iobuf* file = (_iobuf*)Module1.@new(32u);
		lock (Module1.openFiles)
		{
			Module1.openFiles.Add(stream);
			*(int*)((int)file + 16) = Module1.openFiles.Count;
		}
		return file;
	}

	/// <summary>
	/// The FileStream of an open FILE, or null for a null or closed one.
	/// </summary>
	private static unsafe FileStream OpenStream(_iobuf* _File)
	{
		lock (Module1.openFiles)
		{
			return _File == null || *(int*)((int)_File + 16) == 0 ? null : Module1.openFiles[*(int*)((int)_File + 16) - 1];
		}
	}

	internal static unsafe int fgetc(_iobuf* _File)
	{
		FileStream stream = Module1.OpenStream(_File);
		if (stream == null || !stream.CanRead)
		{
			return -1;
		}
		// A pushed-back byte is read first.
		if (*(int*)((int)_File + 12) != 0)
		{
			*(int*)((int)_File + 12) = 0;
			return *(int*)((int)_File + 20);
		}
		return stream.ReadByte();
	}

	internal static unsafe int fputc(int _Ch, _iobuf* _File)
	{
		FileStream stream = Module1.OpenStream(_File);
		if (stream == null || !stream.CanWrite)
		{
			return -1;
		}
		stream.WriteByte((byte)_Ch);
		return (byte)_Ch;
	}

	internal static unsafe int ungetc(int _Ch, _iobuf* _File)
	{
		if (_Ch == -1 || Module1.OpenStream(_File) == null || *(int*)((int)_File + 12) != 0)
		{
			return -1;
		}
		*(int*)((int)_File + 20) = (byte)_Ch;
		*(int*)((int)_File + 12) = 1;
		return (byte)_Ch;
	}

	internal static unsafe int fflush(_iobuf* _File)
	{
		FileStream stream = Module1.OpenStream(_File);
		if (stream == null)
		{
			return -1;
		}
		stream.Flush();
		return 0;
	}

	/// <summary>
	/// Full (0), line (64) and no buffering (4) are accepted; the stream writes straight through
	/// either way.
	/// </summary>
	internal static unsafe int setvbuf(_iobuf* _File, sbyte* _Buf, int _Mode, uint _Size)
	{
		return _Mode == 0 || _Mode == 64 || _Mode == 4 ? 0 : -1;
	}

	internal static unsafe int fclose(_iobuf* _File)
	{
		FileStream stream = Module1.OpenStream(_File);
		if (stream == null)
		{
			return -1;
		}
		stream.Dispose();
		*(int*)((int)_File + 16) = 0;
		return 0;
	}

	internal static unsafe long _time64(long* _Time)
	{
		long seconds = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		if (_Time != null)
		{
			*_Time = seconds;
		}
		return seconds;
	}

	internal static unsafe tm* _localtime64(long* _Time)
	{
		DateTime local = DateTimeOffset.FromUnixTimeSeconds(*_Time).LocalDateTime;
		if (Module1.localTime == null)
		{
			Module1.localTime = (tm*)Module1.@new(36u);
		}
		int* fields = (int*)Module1.localTime;
		fields[0] = local.Second;
		fields[1] = local.Minute;
		fields[2] = local.Hour;
		fields[3] = local.Day;
		fields[4] = local.Month - 1;
		fields[5] = local.Year - 1900;
		fields[6] = (int)local.DayOfWeek;
		fields[7] = local.DayOfYear - 1;
		fields[8] = TimeZoneInfo.Local.IsDaylightSavingTime(local) ? 1 : 0;
		return Module1.localTime;
	}

	internal static double sqrt(double _X)
	{
		return Math.Sqrt(_X);
	}
}
