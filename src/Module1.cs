/*
 * Decodes fields from a beacon record held in unmanaged memory, drives a 32-cell character display
 * buffer, and wraps native string, stream, file-buffer and MD5 helpers behind plain static
 * methods. The beacon getters all test the byte at offset 376 for 1 before decoding, and read one
 * small value per byte from the buffer at offset 280. GetMessageFormat stores the long/short
 * choice at offset 380, and GetHexId reads that slot, so GetMessageFormat must run first for a
 * long ID to be read in full. The stream helpers read and write fixed offsets inside native
 * objects, so offsets shared between methods must stay in step.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Builds a 10-bit number from the low two bits of byte 2 and all four bits of bytes 3 and 4,
	/// e.g. bytes 10, 5, 7 give (2&lt;&lt;8)+(5&lt;&lt;4)+7 = 599. The text, or "" when the record
	/// is not flagged valid, is also copied into the string at offset 252 through a temporary ANSI
	/// buffer freed right after cox returns.
	/// </summary>
	internal static unsafe string GetCountryCode(dpEPIRB* beacon)
	{
		string text;
		if (*(sbyte*)((int)beacon + 376) == 1)
		{
			int index = 2;
			int value = *(sbyte*)((int)beacon + 280 + index) & 3;
			for (index++; index < 5; index++)
			{
				value = (value << 4) + *(sbyte*)((int)beacon + 280 + index);
			}
			text = Convert.ToString(value);
		}
		else
		{
			text = "";
		}
		IntPtr hglobal = Marshal.StringToHGlobalAnsi(text);
		Module1.cox((std.av*)((int)beacon + 252), (sbyte*)hglobal.ToPointer());
		Marshal.FreeHGlobal(hglobal);
		return text;
	}

	internal static unsafe string GetMessageFormat(dpEPIRB* beacon)
	{
		string text;
		// Bit 8 of byte 2 selects long or short and is saved at offset 380 for GetHexId; the mode
		// suffixes depend only on bytes 0 and 1 (2,15 or 13,0).
		if (*(sbyte*)((int)beacon + 376) == 1)
		{
			int index = 2;
			if ((*(sbyte*)((int)beacon + 280 + index) & 8) == 8)
			{
				text = "Long format";
				*(int*)((int)beacon + 380) = 1;
			}
			else
			{
				text = "Short format";
				*(int*)((int)beacon + 380) = 0;
			}
			if (*(sbyte*)((int)beacon + 280) == 2 && *(sbyte*)((int)beacon + 281) == 15)
			{
				text += " - Alarm mode";
			}
			if (*(sbyte*)((int)beacon + 280) == 13 && *(sbyte*)((int)beacon + 281) == 0)
			{
				text += " - Self-Test mode";
			}
		}
		else
		{
			text = "";
		}
		return text;
	}

	/// <summary>
	/// Renders 24 bytes, or 32 when offset 380 holds 1, as hex digits: values 0–9 add 48 to give
	/// '0'–'9', larger ones add 55, so 11 becomes 'B'. The "FFFE" prefix is added even when the
	/// record is invalid, giving just "FFFE".
	/// </summary>
	internal static unsafe string GetHexId(dpEPIRB* beacon)
	{
		string text = null;
		int length = 24;
		if (*(sbyte*)((int)beacon + 376) == 1)
		{
			if (*(int*)((int)beacon + 380) == 1)
			{
				length += 8;
			}
			for (int index = 0; index < length; index++)
			{
				sbyte digit = *(sbyte*)((int)beacon + 280 + index);
				if (digit > 9)
				{
					digit += 55;
				}
				else
				{
					digit += 48;
				}
				text = text + Convert.ToChar((int)digit);
			}
		}
		else
		{
			text = "";
		}
		return "FFFE" + text;
	}

	/// <summary>
	/// The GetString methods copy the null-terminated bytes that chd returns for the string object
	/// at the given offset into a managed string.
	/// </summary>
	internal static unsafe string GetString112(dpEPIRB* beacon)
	{
		return new string(Module1.chd((std.av*)((int)beacon + 112)));
	}

	internal static unsafe string GetString140(dpEPIRB* beacon)
	{
		return new string(Module1.chd((std.av*)((int)beacon + 140)));
	}

	internal static unsafe string GetString56(dpEPIRB* beacon)
	{
		return new string(Module1.chd((std.av*)((int)beacon + 56)));
	}

	/// <summary>
	/// Reads eight bytes as decimal digits starting at 24, or 32 when bit 8 of byte 2 is set, e.g.
	/// 4,0,6,0,2,8,0,0 gives 40602800. This tests the bit directly rather than the slot at 380.
	/// </summary>
	internal static unsafe int GetFrequency(dpEPIRB* beacon)
	{
		int value = 0;
		if (*(sbyte*)((int)beacon + 376) == 1)
		{
			int index = 2;
			int start = 24;
			if ((*(sbyte*)((int)beacon + 280 + index) & 8) == 8)
			{
				start = 32;
			}
			for (index = start; index < start + 8; index++)
			{
				value = value * 10 + *(sbyte*)((int)beacon + 280 + index);
			}
		}
		else
		{
			value = 0;
		}
		return value;
	}

	internal static unsafe int GetFrequencyChannel(dpEPIRB* beacon)
	{
		int value = 0;
		int channel = 0;
		if (*(sbyte*)((int)beacon + 376) == 1)
		{
			int index = 2;
			int start = 24;
			if ((*(sbyte*)((int)beacon + 280 + index) & 8) == 8)
			{
				start = 32;
			}
			for (index = start; index < start + 8; index++)
			{
				value = value * 10 + *(sbyte*)((int)beacon + 280 + index);
			}
		}
		else
		{
			value = 0;
		}
		// Buckets the decoded value into a fixed channel: below 4060265 gives 4060250, so an
		// invalid record (value 0) lands there; 4060290 gives 4060280; 4060420 or more gives
		// 4060760.
		if (value < 4060265)
		{
			channel = 4060250;
		}
		else if (value < 4060300)
		{
			channel = 4060280;
		}
		else if (value < 4060330)
		{
			channel = 4060310;
		}
		else if (value < 4060385)
		{
			channel = 4060370;
		}
		else if (value < 4060420)
		{
			channel = 4060400;
		}
		else
		{
			channel = 4060760;
		}
		return channel;
	}

	/// <summary>
	/// Prints seven digits from offset 25 or 33, adding '.' after the third and ',' after the
	/// sixth, so 4,0,6,0,2,8,0 yields "406.028,0 MHz"; an invalid record yields "0 MHz".
	/// </summary>
	internal static unsafe string GetFrequencyText(dpEPIRB* beacon)
	{
		string text = null;
		if (*(sbyte*)((int)beacon + 376) == 1)
		{
			int index = 2;
			int start = 25;
			if ((*(sbyte*)((int)beacon + 280 + index) & 8) == 8)
			{
				start = 33;
			}
			for (index = start; index < start + 7; index++)
			{
				sbyte digit = *(sbyte*)((int)beacon + 280 + index);
				text += digit.ToString();
				if (index == start + 2)
				{
					text += ".";
				}
				if (index == start + 5)
				{
					text += ",";
				}
			}
		}
		else
		{
			text = "0";
		}
		text += " MHz";
		return text;
	}

	internal static unsafe int GetScaledValue(dpEPIRB* beacon)
	{
		int index = 2;
		int start = 32;
		// Byte 2 is read to pick the start before the valid flag is checked, so the start is
		// computed even for an invalid record.
		if ((*(sbyte*)((int)beacon + 280 + index) & 8) == 8)
		{
			start = 40;
		}
		int value = 0;
		if (*(sbyte*)((int)beacon + 376) == 1)
		{
			for (index = start; index < start + 4; index++)
			{
				value = value * 10 + *(sbyte*)((int)beacon + 280 + index);
			}
		}
		else
		{
			value = 0;
		}
		// Four decimal digits from offset 32 or 40, divided by 16 with truncation: digits 0,1,6,0
		// give 10, and 0,0,1,5 give 0.
		return value / 16;
	}

	internal static unsafe string GetString224(dpEPIRB* beacon)
	{
		return new string(Module1.chd((std.av*)((int)beacon + 224)));
	}

	internal static unsafe int CompareString(std.av* str, sbyte* _Ptr)
	{
		// Compares the whole string, whose length is the uint at offset 20, against the C string
		// whose length cdn returns.
		return Module1.CompareString(str, 0u, *(uint*)((int)str + 20), _Ptr, Module1.cdn(_Ptr));
	}

	/// <summary>
	/// Clamps _N0 to the bytes left after _Off, compares the shorter of the two lengths with dgm
	/// and, on a tie, orders by length: "abc" against "ab" compares 2 equal bytes, then _N0 3 &gt;
	/// _Count 2 returns 1.
	/// </summary>
	internal static unsafe int CompareString(std.av* str, uint _Off, uint _N0, sbyte* _Ptr, uint _Count)
	{
		if (*(uint*)((int)str + 20) < _Off)
		{
			Module1.ceq();
		}
		if (*(uint*)((int)str + 20) - _Off < _N0)
		{
			_N0 = *(uint*)((int)str + 20) - _Off;
		}
		int result;
		uint compareCount;
		if (_N0 < _Count)
		{
			compareCount = _N0;
		}
		else
		{
			compareCount = _Count;
		}
		int difference = Module1.dgm(Module1.cif(str) + (int)_Off, _Ptr, compareCount);
		if (difference != 0)
		{
			result = difference;
		}
		else
		{
			if (_N0 < _Count)
			{
				result = -1;
			}
			else if (_N0 == _Count)
			{
				result = 0;
			}
			else
			{
				result = 1;
			}
		}
		return result;
	}

	internal static unsafe int IteratorDifference(std.dr* left, std.dr* _Right)
	{
		// Iterators whose first word is -4 skip the cvz/cvy checks; otherwise failing either check
		// calls _invalid_parameter_noinfo before the positions at offset 4 are subtracted.
		if (*(int*)left != -4)
		{
			if (!Module1.cvz((std._Iterator_base_secure*)left) || !Module1.cvy((std._Iterator_base_secure*)left, (std._Iterator_base_secure*)_Right))
			{
				Module1._invalid_parameter_noinfo();
			}
		}
		return *(int*)((int)left + 4) - *(int*)((int)_Right + 4);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StringEquals(std.av* _Left, sbyte* _Right)
	{
		return Module1.CompareString(_Left, _Right) == 0;
	}

	/// <summary>
	/// These Init methods each store one fixed enum value in one static field and take no input.
	/// </summary>
	internal static void InitYes1()
	{
		Module1.bnn = vc_attributes.YesNoMaybe.Yes;
	}

	internal static void InitNo1()
	{
		Module1.bnw = vc_attributes.YesNoMaybe.No;
	}

	internal static void InitMaybe1()
	{
		Module1.bnu = vc_attributes.YesNoMaybe.Maybe;
	}

	internal static void InitNoAccess1()
	{
		Module1.bnj = vc_attributes.AccessType.NoAccess;
	}

	internal static void InitRead1()
	{
		Module1.bnv = vc_attributes.AccessType.Read;
	}

	internal static void InitWrite1()
	{
		Module1.bni = vc_attributes.AccessType.Write;
	}

	internal static void InitReadWrite1()
	{
		Module1.bnl = vc_attributes.AccessType.ReadWrite;
	}

	internal static unsafe sbyte* FindChar(sbyte* _First, uint _Count, sbyte* _Ch)
	{
		// Scans only _Count bytes from _First for the byte *_Ch and yields null when it is absent.
		return (sbyte*)Module1.memchr(_First, *_Ch, _Count);
	}

	internal static void InitConstant1()
	{
		Module1.bno = 32;
	}

	internal static unsafe dpLCDMODULE* LcdModuleConstruct(dpLCDMODULE* lcd)
	{
		Module1.LcdClear(lcd);
		return lcd;
	}

	internal static unsafe void LcdModuleDestroy(dpLCDMODULE* lcd)
	{
	}

	/// <summary>
	/// Fills cells 0–31 with spaces, using the position field at 40 as the loop counter, then homes
	/// the cursor to 0 and clears the escape flag at 44.
	/// </summary>
	internal static unsafe void LcdClear(dpLCDMODULE* lcd)
	{
		int* position = (int*)((int)lcd + 40);
		for (*position = 0; *position < 32; *position = *position + 1)
		{
			*(sbyte*)((int)lcd + *position) = 32;
		}
		*position = 0;
		*(sbyte*)((int)lcd + 44) = 0;
	}

	/// <summary>
	/// Inputs 128–131 are commands: clear, home to cell 0, move to cell 16, or arm the escape flag.
	/// Codes 0, 1, 2 and 4 are drawn as '\', '}', '^' and '&gt;'; any other input is stored as a
	/// raw byte. Every write advances the cursor and wraps it from 32 back to 0.
	/// </summary>
	internal static unsafe void LcdInput(dpLCDMODULE* lcd, int input)
	{
		int* position = (int*)((int)lcd + 40);
		sbyte* escape = (sbyte*)((int)lcd + 44);
		if (input == 128)
		{
			for (*position = 0; *position < 32; *position = *position + 1)
			{
				*(sbyte*)((int)lcd + *position) = 32;
			}
			*position = 0;
			*escape = 0;
		}
		else if (input == 129)
		{
			*position = 0;
			*escape = 0;
		}
		else if (input == 130)
		{
			*position = 16;
			*escape = 0;
		}
		else if (input == 131)
		{
			*escape = 1;
		}
		else if (*escape == 1)
		{
			// After an escape, the next input is taken as a cursor position only if it is below
			// 32; in every case the flag is cleared, so the input is consumed and never drawn.
			if (input < 32)
			{
				*position = input;
			}
			*escape = 0;
		}
		else if (input == 2)
		{
			*(sbyte*)((int)lcd + *position) = 94;
			*position = *position + 1;
			if (*position >= 32)
			{
				*position = 0;
			}
		}
		else if (input == 4)
		{
			*(sbyte*)((int)lcd + *position) = 62;
			*position = *position + 1;
			if (*position >= 32)
			{
				*position = 0;
			}
		}
		else if (input == 1)
		{
			*(sbyte*)((int)lcd + *position) = 125;
			*position = *position + 1;
			if (*position >= 32)
			{
				*position = 0;
			}
		}
		else if (input == 0)
		{
			*(sbyte*)((int)lcd + *position) = 92;
			*position = *position + 1;
			if (*position >= 32)
			{
				*position = 0;
			}
		}
		else if (input == 10 || input == 13)
		{
			*position = 16;
		}
		else
		{
			*(sbyte*)((int)lcd + *position) = (sbyte)input;
			*position = *position + 1;
			if (*position >= 32)
			{
				*position = 0;
			}
		}
	}

	internal static unsafe sbyte* StringAt(std.av* str, uint _Off)
	{
		// An offset equal to the length is allowed and points at the end of the data; only larger
		// offsets call _invalid_parameter_noinfo.
		if (_Off > *(uint*)((int)str + 20))
		{
			Module1._invalid_parameter_noinfo();
		}
		return Module1.cif(str) + (int)_Off;
	}

	/// <summary>
	/// The holder is a single pointer slot: AutoPtrDestroy deletes whatever it holds, and
	/// AutoPtrRelease nulls the slot so the caller takes ownership and the later destroy deletes
	/// nothing.
	/// </summary>
	internal static unsafe std.ga* AutoPtrInit(std.ga* holder, sbyte* _Ptr)
	{
		*(sbyte**)holder = _Ptr;
		return holder;
	}

	internal static unsafe void AutoPtrDestroy(std.ga* holder)
	{
		if (*(int*)holder != 0)
		{
			Module1.delete(*(void**)holder);
		}
	}

	internal static unsafe sbyte* AutoPtrGet(std.ga* holder)
	{
		return *(sbyte**)holder;
	}

	internal static unsafe sbyte* AutoPtrRelease(std.ga* holder)
	{
		sbyte* pointer = *(sbyte**)holder;
		*(sbyte**)holder = null;
		return pointer;
	}

	internal static unsafe uint FindString(std.av* str, sbyte* _Ptr, uint _Off, uint _Count)
	{
		uint result;
		// An empty pattern matches at _Off whenever _Off is within the string, including at its
		// end.
		if (_Count == 0u && _Off <= *(uint*)((int)str + 20))
		{
			result = _Off;
		}
		else
		{
			if (_Off < *(uint*)((int)str + 20))
			{
				uint remaining = *(uint*)((int)str + 20) - _Off;
				if (_Count <= remaining)
				{
					// Leaves only the start positions where the whole pattern still fits: for a
					// 5-byte string, _Off 1 and a 2-byte pattern, 4 bytes remain and 3 starts are
					// tried.
					remaining -= _Count - 1u;
					sbyte* current = Module1.cif(str) + (int)_Off;
					while (true)
					{
						// FindChar jumps to the next occurrence of the pattern's first byte and
						// dgm confirms the rest; on a miss, the bytes skipped plus the failed
						// start are taken off remaining before scanning on from match + 1.
						sbyte* match = Module1.FindChar(current, remaining, _Ptr);
						if (match == null)
						{
							break;
						}
						if (Module1.dgm(match, _Ptr, _Count) == 0)
						{
							result = (uint)((int)match - (int)Module1.cif(str));
							return result;
						}
						remaining -= (uint)((int)match - (int)current + 1);
						current = match + 1;
					}
				}
			}
			// Without a match, or when the offset or pattern length rules out any match, the
			// result is the static baw.
			result = Module1.baw;
		}
		return result;
	}

	internal static unsafe int WideIteratorDifference(std.dk* left, std.dk* _Right)
	{
		if (*(int*)left != -4)
		{
			if (!Module1.cvz((std._Iterator_base_secure*)left) || !Module1.cvy((std._Iterator_base_secure*)left, (std._Iterator_base_secure*)_Right))
			{
				Module1._invalid_parameter_noinfo();
			}
		}
		// The subtraction binds before the shift, so a byte distance of 16 between two-byte
		// elements gives 8.
		return *(int*)((int)left + 4) - *(int*)((int)_Right + 4) >> 1;
	}

	internal static void InitYes2()
	{
		Module1.bpr = vc_attributes.YesNoMaybe.Yes;
	}

	internal static void InitNo2()
	{
		Module1.bqa = vc_attributes.YesNoMaybe.No;
	}

	internal static void InitMaybe2()
	{
		Module1.bpy = vc_attributes.YesNoMaybe.Maybe;
	}

	internal static void InitNoAccess2()
	{
		Module1.bpn = vc_attributes.AccessType.NoAccess;
	}

	internal static void InitRead2()
	{
		Module1.bpz = vc_attributes.AccessType.Read;
	}

	internal static void InitWrite2()
	{
		Module1.bpm = vc_attributes.AccessType.Write;
	}

	internal static void InitReadWrite2()
	{
		Module1.bpp = vc_attributes.AccessType.ReadWrite;
	}

	internal static void InitConstant2()
	{
		Module1.bps = 32;
	}

	internal static unsafe dpReadData* ReadDataConstruct(dpReadData* data)
	{
		return data;
	}

	internal static unsafe void ReadDataDestroy(dpReadData* data)
	{
	}

	internal static void InitYes3()
	{
		Module1.bsv = vc_attributes.YesNoMaybe.Yes;
	}

	internal static void InitNo3()
	{
		Module1.bth = vc_attributes.YesNoMaybe.No;
	}

	internal static void InitMaybe3()
	{
		Module1.btc = vc_attributes.YesNoMaybe.Maybe;
	}

	internal static void InitNoAccess3()
	{
		Module1.bsr = vc_attributes.AccessType.NoAccess;
	}

	internal static void InitRead3()
	{
		Module1.btg = vc_attributes.AccessType.Read;
	}

	internal static void InitWrite3()
	{
		Module1.bsk = vc_attributes.AccessType.Write;
	}

	internal static void InitReadWrite3()
	{
		Module1.bst = vc_attributes.AccessType.ReadWrite;
	}

	internal static unsafe void MutexLock(std._Mutex* mutex)
	{
		Module1.cny(mutex);
	}

	internal static unsafe void MutexUnlock(std._Mutex* mutex)
	{
		Module1.cnz(mutex);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GetGlobalFlag()
	{
		return Module1.dro();
	}

	internal static unsafe int GetMetaValue(int* _Meta)
	{
		int result;
		// Returns *_Meta unless it equals cdt(); in that case it returns 1 when cdt() is 0 and 0
		// otherwise, so as long as cdt() returns the same value on each call, the result never
		// equals cdt().
		if (*_Meta != Module1.cdt())
		{
			result = *_Meta;
		}
		else if (Module1.cdt() == 0)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// The state word at offset 8 is shared by IsGood, IsFailed, IsEof and SetStateBits; IsFailed
	/// tests mask 6 and IsEof tests bit 1.
	/// </summary>
	internal static unsafe int GetIoState(std.ios_base* ios)
	{
		return *(int*)((int)ios + 8);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsGood(std.ios_base* ios)
	{
		return Module1.GetIoState(ios) == 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsFailed(std.ios_base* ios)
	{
		return (Module1.GetIoState(ios) & 6) != 0;
	}

	internal static unsafe std.az* WriteEndLine(std.az* _Ostr)
	{
		// Writes byte 10 before calling dld on the same stream.
		Module1.dlc(_Ostr, 10);
		Module1.dld(_Ostr);
		return _Ostr;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReadByte(sbyte* _Byte, _iobuf* _File)
	{
		// fgetc gives -1 at end of file or on error; *_Byte is then left unchanged.
		int character = Module1.fgetc(_File);
		bool result;
		if (character == -1)
		{
			result = false;
		}
		else
		{
			*_Byte = (sbyte)character;
			result = true;
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteByte(sbyte _Byte, _iobuf* _File)
	{
		return Module1.fputc(_Byte, _File) != -1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool UnreadByte(sbyte* _Byte, _iobuf* _File)
	{
		// The cast to byte passes values 0–255, so a stored byte of -1 is not sent to ungetc as
		// the end-of-file marker.
		return Module1.ungetc((byte)(*_Byte), _File) != -1;
	}

	internal static unsafe MD5* Md5Construct(MD5* md5)
	{
		Module1.Md5Init(md5);
		return md5;
	}

	internal static unsafe void Md5UpdateFromFileStream(MD5* md5, std.gf* stream)
	{
		Module1.dkh(md5, (std.ax*)stream);
	}

	internal static unsafe MD5* Md5Construct(MD5* md5, _iobuf* @file)
	{
		// Each constructing overload must initialise before feeding the whole source through dkh
		// and then call dki last.
		Module1.Md5Init(md5);
		Module1.dkh(md5, @file);
		Module1.dki(md5);
		return md5;
	}

	internal static unsafe MD5* Md5Construct(MD5* md5, std.ax* stream)
	{
		Module1.Md5Init(md5);
		Module1.dkh(md5, stream);
		Module1.dki(md5);
		return md5;
	}

	internal static unsafe MD5* Md5Construct(MD5* md5, std.gf* stream)
	{
		Module1.Md5Init(md5);
		Module1.Md5UpdateFromFileStream(md5, stream);
		Module1.dki(md5);
		return md5;
	}

	/// <summary>
	/// Clears the byte at 104 and the two words at 16 and 20, then loads the four state words at
	/// 0–12 with the standard MD5 starting values.
	/// </summary>
	internal static unsafe void Md5Init(MD5* md5)
	{
		*(sbyte*)((int)md5 + 104) = 0;
		*(int*)((int)md5 + 16) = 0;
		*(int*)((int)md5 + 20) = 0;
		*(int*)md5 = 1732584193;
		*(int*)((int)md5 + 4) = -271733879;
		*(int*)((int)md5 + 8) = -1732584194;
		*(int*)((int)md5 + 12) = 271733878;
	}

	/// <summary>
	/// Writes each word little-endian, so 0x12345678 becomes bytes 78 56 34 12; length counts bytes
	/// and is stepped by 4, and Md5Decode reverses this.
	/// </summary>
	internal static unsafe void Md5Encode(byte* dest, uint* src, uint length)
	{
		uint index = 0u;
		for (uint offset = 0u; offset < length; offset += 4u)
		{
			dest[offset] = (byte)(src[index] & 255u);
			dest[offset + 1u] = (byte)(src[index] >> 8 & 255u);
			dest[offset + 2u] = (byte)(src[index] >> 16 & 255u);
			dest[offset + 3u] = (byte)(src[index] >> 24 & 255u);
			index += 1u;
		}
	}

	internal static unsafe void Md5Decode(uint* dest, byte* src, uint length)
	{
		uint index = 0u;
		for (uint offset = 0u; offset < length; offset += 4u)
		{
			dest[index] = (uint)(src[offset] | src[offset + 1u] << 8 | src[offset + 2u] << 16 | src[offset + 3u] << 24);
			index += 1u;
		}
	}

	internal static unsafe void Md5Copy(byte* dest, byte* src, uint length)
	{
		for (uint index = 0u; index < length; index += 1u)
		{
			dest[index] = src[index];
		}
	}

	internal static unsafe void Md5Fill(byte* start, byte val, uint length)
	{
		for (uint index = 0u; index < length; index += 1u)
		{
			start[index] = val;
		}
	}

	internal static uint RotateLeft(uint x, uint n)
	{
		// Counts 1–31 rotate normally, e.g. 0x80000001 by 1 gives 0x00000003; C# masks shift
		// counts to five bits, so n = 0 ORs x with itself and returns x.
		return x << (int)n | x >> 32 - (int)n;
	}

	internal static uint Md5F(uint x, uint y, uint z)
	{
		return (x & y) | (~x & z);
	}

	internal static uint Md5G(uint x, uint y, uint z)
	{
		return (x & z) | (y & ~z);
	}

	internal static uint Md5H(uint x, uint y, uint z)
	{
		return x ^ y ^ z;
	}

	internal static uint Md5I(uint x, uint y, uint z)
	{
		return y ^ (x | ~z);
	}

	/// <summary>
	/// One MD5 step: a = rotl(a + F(b,c,d) + x + ac, s) + b, with uint sums wrapping modulo 2^32 in
	/// an unchecked context; GG, HH and II differ only in the mixing function.
	/// </summary>
	internal static unsafe void Md5FF(uint* a, uint b, uint c, uint d, uint x, uint s, uint ac)
	{
		*a += Module1.Md5F(b, c, d) + x + ac;
		*a = Module1.RotateLeft(*a, s) + b;
	}

	internal static unsafe void Md5GG(uint* a, uint b, uint c, uint d, uint x, uint s, uint ac)
	{
		*a += Module1.Md5G(b, c, d) + x + ac;
		*a = Module1.RotateLeft(*a, s) + b;
	}

	internal static unsafe void Md5HH(uint* a, uint b, uint c, uint d, uint x, uint s, uint ac)
	{
		*a += Module1.Md5H(b, c, d) + x + ac;
		*a = Module1.RotateLeft(*a, s) + b;
	}

	internal static unsafe void Md5II(uint* a, uint b, uint c, uint d, uint x, uint s, uint ac)
	{
		*a += Module1.Md5I(b, c, d) + x + ac;
		*a = Module1.RotateLeft(*a, s) + b;
	}

	internal static unsafe void SetStateBits(std.ba* ios, int _State, [MarshalAs(UnmanagedType.U1)] bool _Reraise)
	{
		// A zero _State is a no-op; otherwise the new bits are ORed into the current state and
		// passed through ClearState.
		if (_State != 0)
		{
			Module1.ClearState(ios, Module1.GetIoState((std.ios_base*)ios) | _State, _Reraise);
		}
	}

	internal static unsafe std.bb* GetStreamBuf(std.ba* ios)
	{
		return (std.bb*)(*(int*)((int)ios + 40));
	}

	internal static unsafe std.bb* FileBufSetBuffer(std.gg* fileBuf, sbyte* _Buffer, int _Count)
	{
		// The FILE pointer lives at offset 76, and without one nothing is changed and null is
		// returned.
		if (*(int*)((int)fileBuf + 76) != 0)
		{
			int mode;
			if (_Buffer == null && _Count == 0)
			{
				// A null buffer with zero count selects mode 4; any other pair selects mode 0. On
				// setvbuf success the object is re-initialised as open so its pointers track the
				// FILE again.
				mode = 4;
			}
			else
			{
				mode = 0;
			}
			if (Module1.setvbuf(*(_iobuf**)((int)fileBuf + 76), _Buffer, mode, (uint)_Count) == 0)
			{
				Module1.FileBufInit(fileBuf, *(_iobuf**)((int)fileBuf + 76), std.gg._Initfl._Openfl);
				return (std.bb*)fileBuf;
			}
		}
		return null;
	}

	internal static unsafe void FileBufImbue(std.gg* fileBuf, std.locale* _Loc)
	{
		Module1.FileBufInitCvt(fileBuf, Module1.cpu(_Loc));
	}

	internal static unsafe void FileStreamDestroyBase(std.gf* stream)
	{
		Module1.dlg((std.gf*)((int)stream + 88));
		Module1.chg((std.ba*)((int)stream + 88));
	}

	internal static unsafe void ClearState(std.ba* ios, int _State, [MarshalAs(UnmanagedType.U1)] bool _Reraise)
	{
		int state;
		// Offset 40 is the stream-buffer slot that GetStreamBuf returns; when it is empty, bit 4
		// is added, which IsFailed then reports.
		if (*(int*)((int)ios + 40) == 0)
		{
			state = _State | 4;
		}
		else
		{
			state = _State;
		}
		Module1.djy((std.ios_base*)ios, state, _Reraise);
	}

	internal static unsafe void StreamBufUnlock(std.bb* streamBuf)
	{
		Module1.MutexUnlock((std._Mutex*)((int)streamBuf + 4));
	}

	internal static unsafe std.gg* FileBufClose(std.gg* fileBuf)
	{
		// Each failure only nulls the result, so fclose is still attempted after dme fails. The
		// closing FileBufInit always runs and stores a null FILE, so a second close returns null.
		std.gg* result = fileBuf;
		if (*(int*)((int)fileBuf + 76) == 0)
		{
			result = null;
		}
		else
		{
			if (!Module1.dme(fileBuf))
			{
				result = null;
			}
			if (Module1.fclose(*(_iobuf**)((int)fileBuf + 76)) != 0)
			{
				result = null;
			}
		}
		Module1.FileBufInit(fileBuf, null, std.gg._Initfl._Closefl);
		return result;
	}

	internal static unsafe void FileBufInit(std.gg* fileBuf, _iobuf* _File, std.gg._Initfl _Which)
	{
		int isOpen;
		if (_Which == std.gg._Initfl._Openfl)
		{
			isOpen = 1;
		}
		else
		{
			isOpen = 0;
		}
		*(sbyte*)((int)fileBuf + 72) = (sbyte)isOpen;
		*(sbyte*)((int)fileBuf + 65) = 0;
		Module1.StreamBufInit((std.bb*)fileBuf);
		if (_File != null)
		{
			// Both get and put pointer slots are aimed at the same fields inside the FILE at
			// offsets 8, 0 and 4, so reads and writes share the FILE's own buffer.
			sbyte** bufferBase = (sbyte**)((int)_File + 8);
			sbyte** bufferNext = (sbyte**)_File;
			int* getCount = (int*)((int)_File + 4);
			int* putCount = (int*)((int)_File + 4);
			Module1.StreamBufInit((std.bb*)fileBuf, bufferBase, bufferNext, getCount, bufferBase, bufferNext, putCount);
		}
		*(_iobuf**)((int)fileBuf + 76) = _File;
		*(int*)((int)fileBuf + 68) = Module1.btu;
		*(int*)((int)fileBuf + 60) = 0;
	}

	internal static unsafe void FileBufInitCvt(std.gg* fileBuf, std.cm* _Newpcvt)
	{
		// When djx is true, the converter slot is cleared; otherwise the converter is stored and
		// the pointers are reset to the object's own fields, so they no longer point into the
		// FILE.
		if (Module1.djx((std.codecvt_base*)_Newpcvt))
		{
			*(int*)((int)fileBuf + 60) = 0;
		}
		else
		{
			*(std.cm**)((int)fileBuf + 60) = _Newpcvt;
			Module1.StreamBufInit((std.bb*)fileBuf);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SentryOk(std.az.sentry* sentry)
	{
		return *(sbyte*)((int)sentry + 4) != 0;
	}

	internal static unsafe std.bd* FposConstruct(std.bd* pos, int _State, long _Fileposition)
	{
		*(int*)pos = 0;
		*(long*)((int)pos + 8) = _Fileposition;
		*(int*)((int)pos + 16) = _State;
		return pos;
	}

	internal static unsafe int FposState(std.bd* pos)
	{
		return *(int*)((int)pos + 16);
	}

	internal static unsafe long FposSeekPos(std.bd* pos)
	{
		return *(long*)((int)pos + 8);
	}

	internal static unsafe int FposToInt(std.bd* pos)
	{
		// Adds the word at 0 to the position at 8 cast to int, so positions outside the int range
		// wrap.
		return *(int*)pos + (int)(*(long*)((int)pos + 8));
	}

	internal static unsafe std.az* GetTiedStream(std.ba* ios)
	{
		return (std.az*)(*(int*)((int)ios + 44));
	}

	internal static unsafe void StreamBufLock(std.bb* streamBuf)
	{
		Module1.MutexLock((std._Mutex*)((int)streamBuf + 4));
	}

	/// <summary>
	/// Points the six pointer slots at 16–52 back at the object's own fields at 8–44, then calls
	/// dmv and dlz with nulls; the seven-argument overload instead stores caller addresses, pairing
	/// get and put slots.
	/// </summary>
	internal static unsafe void StreamBufInit(std.bb* streamBuf)
	{
		*(int*)((int)streamBuf + 16) = (int)streamBuf + 8;
		*(int*)((int)streamBuf + 20) = (int)streamBuf + 12;
		*(int*)((int)streamBuf + 32) = (int)streamBuf + 24;
		*(int*)((int)streamBuf + 36) = (int)streamBuf + 28;
		*(int*)((int)streamBuf + 48) = (int)streamBuf + 40;
		*(int*)((int)streamBuf + 52) = (int)streamBuf + 44;
		Module1.dmv(streamBuf, null, null);
		Module1.dlz(streamBuf, null, null, null);
	}

	internal static unsafe void StreamBufInit(std.bb* streamBuf, sbyte** _Gf, sbyte** _Gn, int* _Gc, sbyte** _Pf, sbyte** _Pn, int* _Pc)
	{
		*(sbyte***)((int)streamBuf + 16) = _Gf;
		*(sbyte***)((int)streamBuf + 20) = _Pf;
		*(sbyte***)((int)streamBuf + 32) = _Gn;
		*(sbyte***)((int)streamBuf + 36) = _Pn;
		*(int**)((int)streamBuf + 48) = _Gc;
		*(int**)((int)streamBuf + 52) = _Pc;
	}

	internal static unsafe sbyte GetFillChar(std.ba* ios)
	{
		return *(sbyte*)((int)ios + 48);
	}

	internal static void InitYes4()
	{
		Module1.bzy = vc_attributes.YesNoMaybe.Yes;
	}

	internal static void InitNo4()
	{
		Module1.caq = vc_attributes.YesNoMaybe.No;
	}

	internal static void InitMaybe4()
	{
		Module1.cah = vc_attributes.YesNoMaybe.Maybe;
	}

	internal static void InitNoAccess4()
	{
		Module1.bzu = vc_attributes.AccessType.NoAccess;
	}

	internal static void InitRead4()
	{
		Module1.cap = vc_attributes.AccessType.Read;
	}

	internal static void InitWrite4()
	{
		Module1.bzp = vc_attributes.AccessType.Write;
	}

	internal static void InitReadWrite4()
	{
		Module1.bzw = vc_attributes.AccessType.ReadWrite;
	}

	internal unsafe static int CreateDirectory(char* lpPathName, _SECURITY_ATTRIBUTES* lpSecurityAttributes)
	{
		// Forwards to the wide-character Win32 call, which returns nonzero on success; DeleteFile
		// does the same.
		return Module1.CreateDirectoryW(lpPathName, lpSecurityAttributes);
	}

	internal unsafe static int DeleteFile(char* lpFileName)
	{
		return Module1.DeleteFileW(lpFileName);
	}

	internal unsafe static std._Mutex* MutexConstruct(std._Mutex* mutex)
	{
		Module1.cnw(mutex);
		return mutex;
	}

	internal unsafe static std.locale* LocaleConstruct(std.locale* locale)
	{
		*(int*)locale = (int)Module1.drq();
		Module1.cfb((std.locale.facet*)Module1.drl());
		return locale;
	}

	internal unsafe static void SetIoState(std.ios_base* ios, int _State)
	{
		Module1.djy(ios, _State, false);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsEof(std.ios_base* ios)
	{
		return (Module1.GetIoState(ios) & 1) != 0;
	}

	/// <summary>
	/// Writes fixed defaults into the fields at 4–36, clears the state through djy without reraise,
	/// and then allocates a 4-byte locale. The slot at 36 was zeroed first, so it stays null if the
	/// allocation returns null.
	/// </summary>
	internal unsafe static void IosBaseInit(std.ios_base* ios)
	{
		*(int*)((int)ios + 36) = 0;
		*(int*)((int)ios + 4) = 0;
		*(int*)((int)ios + 12) = 0;
		*(int*)((int)ios + 16) = 513;
		*(int*)((int)ios + 20) = 6;
		*(int*)((int)ios + 24) = 0;
		*(int*)((int)ios + 28) = 0;
		*(int*)((int)ios + 32) = 0;
		Module1.SetIoState(ios, 0);
		std.locale* allocated = (std.locale*)Module1.@new(4u);
		std.locale* locale;
		if (allocated != null)
		{
			locale = Module1.LocaleConstruct(allocated);
		}
		else
		{
			locale = null;
		}
		*(std.locale**)((int)ios + 36) = locale;
	}

	internal unsafe static void IstreamSentryDestroy(std.ax.sentry* sentry)
	{
		Module1.dol((std.ax._Sentry_base*)sentry);
	}

	internal unsafe static tm* LocalTime(long* _Time)
	{
		return Module1._localtime64(_Time);
	}

	internal unsafe static long GetTime(long* _Time)
	{
		return Module1._time64(_Time);
	}

	internal static void InitInfinity()
	{
		Module1.bzn = double.PositiveInfinity;
	}

	/// <summary>
	/// The cast to double makes this call the double overload of sqrt, so sqrt(float) reaching
	/// sqrtf does not recurse.
	/// </summary>
	internal static float sqrtf(float _X)
	{
		return (float)Module1.sqrt((double)_X);
	}

	internal static void InitInfinityCopy()
	{
		// Copies whatever bzn holds, so it must run after InitInfinity to copy infinity rather
		// than 0.
		Module1.bzt = Module1.bzn;
	}

	internal static float sqrt(float _X)
	{
		return Module1.sqrtf(_X);
	}

	internal static void InitConstant3()
	{
		Module1.bzz = 32;
	}
}
