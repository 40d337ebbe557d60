/*
 * Tests native iostream pieces built in raw memory from Module1.@new and set up by explicit init
 * or construct calls. They check results by reading and writing fields at fixed offsets. In the
 * 140-byte streams the buffer starts at 8 and the ios part at 88. The tests cover state-bit rules,
 * opening and closing a file buffer, writing endl, opening and locking an ifstream, fpos fields
 * and auto_ptr release. State values are bit sums: 1 is eof, 2 is fail and 4 is bad, as the IsEof
 * and IsFailed checks show.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

public unsafe class StreamTests
{
	[Fact]
	public void StateRules()
	{
		std.ba* ios = (std.ba*)Module1.@new(52u);
		Module1.IosBaseInit((std.ios_base*)ios);
		Assert.True(Module1.IsGood((std.ios_base*)ios));
		// With no stream buffer at 40, clearing adds the bad bit.
		Module1.SetStateBits(ios, 1, false);
		// Eof (1) plus the added bad bit (4) gives 5.
		Assert.Equal(5, Module1.GetIoState((std.ios_base*)ios));
		*(int*)((int)ios + 40) = 1;
		// Once offset 40 is nonzero, clearing to eof leaves only 1, with no bad bit added.
		Module1.ClearState(ios, 1, false);
		Assert.True(Module1.IsEof((std.ios_base*)ios));
		Assert.False(Module1.IsFailed((std.ios_base*)ios));
		Module1.SetStateBits(ios, 2, false);
		// Setting bit 2 ORs it into the eof already there: 1 | 2 = 3.
		Assert.Equal(3, Module1.GetIoState((std.ios_base*)ios));
		Assert.True(Module1.IsFailed((std.ios_base*)ios));
		Module1.SetIoState((std.ios_base*)ios, 255);
		// Only bits in 23 (16+4+2+1) survive, so 255 reads back as 23.
		Assert.Equal(23, Module1.GetIoState((std.ios_base*)ios));
		// A bit that the exception mask at 12 holds throws.
		*(int*)((int)ios + 12) = 2;
		// Bit 2 is now in the exception mask, so setting it throws rather than only recording it.
		Assert.Throws<IOException>(() => Module1.SetStateBits(ios, 2, false));
		int value = -1;
		// A negative meta value reads as 0, and 65 comes back unchanged.
		Assert.Equal(0, Module1.GetMetaValue(&value));
		value = 65;
		Assert.Equal(65, Module1.GetMetaValue(&value));
		Module1.chg(ios);
	}

	[Fact]
	public void FileBufferOpensRebuffersAndCloses()
	{
		string path = Native.TempPath();
		std.gg* fileBuf = (std.gg*)Module1.@new(84u);
		// The mutex lives at offset 4 of the 84-byte buffer and is built before FileBufInit.
		Module1.MutexConstruct((std._Mutex*)((int)fileBuf + 4));
		Module1.FileBufInit(fileBuf, Module1.fopen(Native.Text(path), Native.Text("w+")), std.gg._Initfl._Openfl);
		// On an open buffer, SetBuffer(null, 0) and the first Close both return the buffer; once
		// it is closed, both return null.
		Assert.True(fileBuf == Module1.FileBufSetBuffer(fileBuf, null, 0));
		Assert.True(fileBuf == Module1.FileBufClose(fileBuf));
		Assert.True(Module1.FileBufClose(fileBuf) == null);
		Assert.True(Module1.FileBufSetBuffer(fileBuf, null, 0) == null);
	}

	[Fact]
	public void WriteEndLineWritesANewline()
	{
		string path = Native.TempPath();
		std.az* stream = Module1.OstreamConstruct((std.az*)Module1.@new(140u), Native.Text(path));
		std.ba* ios = (std.ba*)((int)stream + 88);
		Assert.True(Module1.GetStreamBuf(ios) == (std.bb*)((int)stream + 8));
		Assert.True(Module1.GetTiedStream(ios) == null);
		// The default fill character is 32, a space.
		Assert.Equal(32, Module1.GetFillChar(ios));
		Module1.WriteEndLine(stream);
		Assert.Equal("\n", File.ReadAllText(path));
		Assert.True(Module1.IsGood((std.ios_base*)ios));
		Module1.FileStreamDestroyBase((std.gf*)stream);
		Module1.WriteEndLine(stream);
		// After the base is destroyed, a second endl sets the bad bit 4.
		Assert.Equal(4, Module1.GetIoState((std.ios_base*)ios) & 4);
	}

	[Fact]
	public void FileStreamsOpenLockAndClose()
	{
		string path = Native.TempPath();
		// Opening a path that does not exist sets the fail bit.
		std.gf* missing = Module1.IfstreamConstruct((std.gf*)Module1.@new(140u), Native.Text(path));
		Assert.True(Module1.IsFailed((std.ios_base*)((int)missing + 88)));

		File.WriteAllText(path, "text");
		std.gf* stream = Module1.IfstreamConstruct((std.gf*)Module1.@new(140u), Native.Text(path));
		std.bb* streamBuf = Module1.GetStreamBuf((std.ba*)((int)stream + 88));
		Assert.True(Module1.IsGood((std.ios_base*)((int)stream + 88)));
		// The buffer's mutex holds other threads off until the istream sentry ends.
		Module1.StreamBufLock(streamBuf);
		Thread other = new Thread(() =>
		{
			Module1.StreamBufLock(streamBuf);
			Module1.StreamBufUnlock(streamBuf);
		});
		other.Start();
		Assert.False(other.Join(200));
		std.ax.sentry* sentry = (std.ax.sentry*)Module1.@new(8u);
		*(int*)sentry = (int)stream;
		Module1.IstreamSentryDestroy(sentry);
		Assert.True(other.Join(5000));

		Module1.FileStreamDestroyBase(stream);
		// After destruction, the word at buffer offset 76 and the one at ios offset 36 are both
		// zero.
		Assert.Equal(0, *(int*)((int)stream + 8 + 76));
		Assert.Equal(0, *(int*)((int)stream + 88 + 36));
	}

	[Fact]
	public void FposHoldsStateAndPosition()
	{
		std.bd* pos = Module1.FposConstruct((std.bd*)Module1.@new(24u), 3, 0x100000005L);
		Assert.Equal(3, Module1.FposState(pos));
		Assert.Equal(0x100000005L, Module1.FposSeekPos(pos));
		// 0x100000005 keeps its full 64 bits in FposSeekPos, while FposToInt gives only the low 32
		// bits, 5.
		Assert.Equal(5, Module1.FposToInt(pos));
	}

	[Fact]
	public void ReleasedAutoPtrKeepsItsPointer()
	{
		std.ga* holder = Module1.AutoPtrInit((std.ga*)Module1.@new(8u), Native.Text("kept"));
		sbyte* pointer = Module1.AutoPtrGet(holder);
		// Release returns the held pointer and clears it, so Get then gives null. The text still
		// reads "kept" after the holder is destroyed.
		Assert.True(pointer == Module1.AutoPtrRelease(holder));
		Assert.True(Module1.AutoPtrGet(holder) == null);
		Module1.AutoPtrDestroy(holder);
		Assert.Equal("kept", new string(pointer));
	}
}
