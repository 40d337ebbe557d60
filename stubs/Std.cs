// Stand-in for the MSVC C++ library (std): string, iterators, iostream state, stream and file
// buffers, the one global locale, mutex, fpos and auto_ptr. Streams read and write straight
// through their file buffer's FILE, and only file streams exist: each has its file buffer at 8
// and its basic_ios at 88.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace std
{
	/// <summary>
	/// String: inline buffer or text pointer at 4, length at 20, capacity at 24.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 28)]
	internal struct av
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct dr
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct dk
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct _Iterator_base_secure
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct ga
	{
	}

	/// <summary>
	/// State at 8, exception mask at 12, locale pointer at 36 (written as 8 bytes).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 44)]
	internal struct ios_base
	{
	}

	/// <summary>
	/// basic_ios: stream buffer at 40, tied stream at 44, fill char at 48.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 52)]
	internal struct ba
	{
	}

	/// <summary>
	/// Stream buffer: mutex at 4, area slots 8-52, room for the 8-byte write at 52.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 60)]
	internal struct bb
	{
	}

	/// <summary>
	/// File buffer: codecvt at 60, flags at 65 and 72, state at 68, FILE at 76 (written as 8 bytes).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 84)]
	internal struct gg
	{
		internal enum _Initfl
		{
			_Newfl,
			_Openfl,
			_Closefl
		}
	}

	[StructLayout(LayoutKind.Sequential, Size = 140)]
	internal struct ax
	{
		[StructLayout(LayoutKind.Sequential, Size = 8)]
		internal struct sentry
		{
		}

		/// <summary>
		/// The istream's address at 0.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 4)]
		internal struct _Sentry_base
		{
		}
	}

	[StructLayout(LayoutKind.Sequential, Size = 140)]
	internal struct az
	{
		/// <summary>
		/// The ostream's address at 0, the ok flag at 4.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 8)]
		internal struct sentry
		{
		}
	}

	[StructLayout(LayoutKind.Sequential, Size = 140)]
	internal struct gf
	{
	}

	/// <summary>
	/// The locale implementation's address at 0.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct locale
	{
		/// <summary>
		/// Reference count at 4.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Size = 8)]
		internal struct facet
		{
		}
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct codecvt_base
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct cm
	{
	}

	/// <summary>
	/// The number of its lock object at 0.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct _Mutex
	{
	}

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct bd
	{
	}
}

internal partial class Module1
{
	internal static readonly uint baw = uint.MaxValue;

	// The file buffer's initial conversion state.
	internal static int btu;

	private static readonly List<object> mutexes = new List<object>();

	private static unsafe std.locale.facet* globalLocale;

	internal static unsafe uint cdn(sbyte* _Str)
	{
		uint length = 0u;
		while (_Str[length] != 0)
		{
			length += 1u;
		}
		return length;
	}

	internal static unsafe int dgm(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		for (uint index = 0u; index < _Count; index += 1u)
		{
			if ((byte)_First1[index] != (byte)_First2[index])
			{
				return (byte)_First1[index] < (byte)_First2[index] ? -1 : 1;
			}
		}
		return 0;
	}

	internal static void ceq()
	{
		throw new ArgumentOutOfRangeException("_Off", "invalid string position");
	}

	/// <summary>
	/// A capacity under 16 keeps the text in the inline buffer at 4.
	/// </summary>
	internal static unsafe sbyte* cif(std.av* str)
	{
		return *(uint*)((int)str + 24) < 16u ? (sbyte*)((int)str + 4) : (sbyte*)(*(int*)((int)str + 4));
	}

	internal static unsafe sbyte* chd(std.av* str)
	{
		return Module1.cif(str);
	}

	internal static unsafe std.av* cox(std.av* str, sbyte* _Ptr)
	{
		uint length = Module1.cdn(_Ptr);
		if (length > 15u && length > *(uint*)((int)str + 24))
		{
			sbyte* text = (sbyte*)Module1.@new(length + 1u);
			if (*(uint*)((int)str + 24) >= 16u)
			{
				Module1.delete((void*)(*(int*)((int)str + 4)));
			}
			*(int*)((int)str + 4) = (int)text;
			*(uint*)((int)str + 24) = length;
		}
		Buffer.MemoryCopy(_Ptr, Module1.cif(str), length + 1u, length);
		Module1.cif(str)[length] = 0;
		*(uint*)((int)str + 20) = length;
		return str;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool cvz(std._Iterator_base_secure* iterator)
	{
		return *(int*)iterator != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool cvy(std._Iterator_base_secure* iterator, std._Iterator_base_secure* _Other)
	{
		return *(int*)iterator == *(int*)_Other;
	}

	/// <summary>
	/// Stores the state masked to the stream bits, and throws when the exception mask at 12 holds
	/// one of them.
	/// </summary>
	internal static unsafe void djy(std.ios_base* ios, int _State, [MarshalAs(UnmanagedType.U1)] bool _Reraise)
	{
		*(int*)((int)ios + 8) = _State & 23;
		if ((*(int*)((int)ios + 8) & *(int*)((int)ios + 12)) != 0)
		{
			throw new IOException("ios_base::failure: stream state " + *(int*)((int)ios + 8));
		}
	}

	internal static int cdt()
	{
		return -1;
	}

	/// <summary>
	/// uncaught_exception: true only in a destructor that stack unwinding runs, and no unwinding
	/// runs destructors here.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool dro()
	{
		return false;
	}

	/// <summary>
	/// The one global locale, made on first use: reference count at 4, its codecvt facet at 8.
	/// </summary>
	internal static unsafe std.locale.facet* drq()
	{
		lock (Module1.mutexes)
		{
			if (Module1.globalLocale == null)
			{
				Module1.globalLocale = (std.locale.facet*)Module1.@new(12u);
				*(int*)((int)Module1.globalLocale + 8) = (int)Module1.@new(8u);
			}
		}
		return Module1.globalLocale;
	}

	internal static unsafe std.locale.facet* drl()
	{
		return Module1.drq();
	}

	internal static unsafe void cfb(std.locale.facet* facet)
	{
		Interlocked.Increment(ref *(int*)((int)facet + 4));
	}

	internal static unsafe std.cm* cpu(std.locale* locale)
	{
		return (std.cm*)(*(int*)(*(int*)locale + 8));
	}

	/// <summary>
	/// The one codecvt facet converts nothing.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool djx(std.codecvt_base* codecvt)
	{
		return true;
	}

	/// <summary>
	/// With no conversion there is no shift sequence to end.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool dme(std.gg* fileBuf)
	{
		return true;
	}

	/// <summary>
	/// Sets the put area through the slots at 20, 36 and 52.
	/// </summary>
	internal static unsafe void dmv(std.bb* streamBuf, sbyte* _First, sbyte* _Last)
	{
		*(int*)(*(int*)((int)streamBuf + 20)) = (int)_First;
		*(int*)(*(int*)((int)streamBuf + 36)) = (int)_First;
		*(int*)(*(int*)((int)streamBuf + 52)) = (int)(_Last - _First);
	}

	/// <summary>
	/// Sets the get area through the slots at 16, 32 and 48.
	/// </summary>
	internal static unsafe void dlz(std.bb* streamBuf, sbyte* _First, sbyte* _Next, sbyte* _Last)
	{
		*(int*)(*(int*)((int)streamBuf + 16)) = (int)_First;
		*(int*)(*(int*)((int)streamBuf + 32)) = (int)_Next;
		*(int*)(*(int*)((int)streamBuf + 48)) = (int)(_Last - _Next);
	}

	internal static unsafe void cnw(std._Mutex* mutex)
	{
		lock (Module1.mutexes)
		{
			Module1.mutexes.Add(new object());
			*(int*)mutex = Module1.mutexes.Count;
		}
	}

	private static unsafe object MutexObject(std._Mutex* mutex)
	{
		lock (Module1.mutexes)
		{
			return Module1.mutexes[*(int*)mutex - 1];
		}
	}

	internal static unsafe void cny(std._Mutex* mutex)
	{
		Monitor.Enter(Module1.MutexObject(mutex));
	}

	internal static unsafe void cnz(std._Mutex* mutex)
	{
		Monitor.Exit(Module1.MutexObject(mutex));
	}

	/// <summary>
	/// Ends an istream sentry: unlocks the stream buffer of the istream at 0.
	/// </summary>
	internal static unsafe void dol(std.ax._Sentry_base* sentry)
	{
		std.bb* streamBuf = Module1.GetStreamBuf((std.ba*)(*(int*)sentry + 88));
		if (streamBuf != null)
		{
			Module1.StreamBufUnlock(streamBuf);
		}
	}

	/// <summary>
	/// The FILE of a stream's file buffer, or null without one.
	/// </summary>
	private static unsafe _iobuf* StreamFile(std.ba* ios)
	{
		std.bb* streamBuf = Module1.GetStreamBuf(ios);
		return streamBuf == null ? null : (_iobuf*)(*(int*)((int)streamBuf + 76));
	}

	internal static unsafe std.az* dlc(std.az* _Ostr, sbyte _Ch)
	{
		std.ba* ios = (std.ba*)((int)_Ostr + 88);
		if (Module1.fputc((byte)_Ch, Module1.StreamFile(ios)) == -1)
		{
			Module1.SetStateBits(ios, 4, false);
		}
		return _Ostr;
	}

	internal static unsafe std.az* dld(std.az* _Ostr)
	{
		std.ba* ios = (std.ba*)((int)_Ostr + 88);
		if (Module1.GetStreamBuf(ios) != null && Module1.fflush(Module1.StreamFile(ios)) == -1)
		{
			Module1.SetStateBits(ios, 4, false);
		}
		return _Ostr;
	}

	/// <summary>
	/// ~ifstream, handed the basic_ios at 88: closes the file buffer 80 bytes before it when the
	/// flag at 72 says it was opened.
	/// </summary>
	internal static unsafe void dlg(std.gf* stream)
	{
		std.gg* fileBuf = (std.gg*)((int)stream - 80);
		if (*(sbyte*)((int)fileBuf + 72) != 0)
		{
			Module1.FileBufClose(fileBuf);
		}
	}

	/// <summary>
	/// ~basic_ios: frees the locale at 36 and drops its reference.
	/// </summary>
	internal static unsafe void chg(std.ba* ios)
	{
		std.locale* locale = (std.locale*)(*(int*)((int)ios + 36));
		if (locale != null)
		{
			Interlocked.Decrement(ref *(int*)(*(int*)locale + 4));
			Module1.delete(locale);
			*(int*)((int)ios + 36) = 0;
		}
	}

	internal static unsafe std.gf* IfstreamConstruct(std.gf* stream, sbyte* _Filename)
	{
		Module1.FileStreamConstruct(stream, _Filename, "rb");
		return stream;
	}

	internal static unsafe std.az* OstreamConstruct(std.az* stream, sbyte* _Filename)
	{
		Module1.FileStreamConstruct(stream, _Filename, "wb");
		return stream;
	}

	/// <summary>
	/// Opens a file stream: its file buffer at 8 on the named file, its basic_ios at 88 on that
	/// buffer; the fail bit when the file cannot be opened.
	/// </summary>
	private static unsafe void FileStreamConstruct(void* stream, sbyte* _Filename, string mode)
	{
		std.gg* fileBuf = (std.gg*)((int)stream + 8);
		std.ba* ios = (std.ba*)((int)stream + 88);
		Module1.MutexConstruct((std._Mutex*)((int)fileBuf + 4));
		Module1.FileBufInit(fileBuf, null, std.gg._Initfl._Newfl);
		Module1.IosBaseInit((std.ios_base*)ios);
		// Set after IosBaseInit, whose 8-byte locale write at 36 reaches this slot.
		*(int*)((int)ios + 40) = (int)fileBuf;
		*(sbyte*)((int)ios + 48) = 32;
		IntPtr text = Marshal.StringToHGlobalAnsi(mode);
		_iobuf* file = Module1.fopen(_Filename, (sbyte*)text.ToPointer());
		Marshal.FreeHGlobal(text);
		if (file == null)
		{
			Module1.SetStateBits(ios, 2, false);
		}
		else
		{
			Module1.FileBufInit(fileBuf, file, std.gg._Initfl._Openfl);
			Module1.FileBufImbue(fileBuf, (std.locale*)(*(int*)((int)ios + 36)));
		}
	}
}
