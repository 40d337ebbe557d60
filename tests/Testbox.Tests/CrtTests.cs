using System;
using System.IO;
using Xunit;

public unsafe class CrtTests
{
	[Fact]
	public void WritesReadsAndUnreadsFileBytes()
	{
		string path = Native.TempPath();
		_iobuf* file = Module1.fopen(Native.Text(path), Native.Text("wb"));
		Assert.True(Module1.WriteByte(65, file));
		// fputc keeps only the low byte, so -1 is written as 255.
		Assert.True(Module1.WriteByte(-1, file));
		Assert.Equal(0, Module1.fclose(file));
		// The first fclose zeroed the stream number at 16, so the second finds no stream.
		Assert.Equal(-1, Module1.fclose(file));
		Assert.Equal(new byte[] { 65, 255 }, File.ReadAllBytes(path));

		file = Module1.fopen(Native.Text(path), Native.Text("rb"));
		// rb opens the file read-only, so fputc fails its CanWrite check.
		Assert.False(Module1.WriteByte(66, file));
		sbyte value = 0;
		Assert.True(Module1.ReadByte(&value, file));
		Assert.Equal(65, value);
		Assert.True(Module1.ReadByte(&value, file));
		// Byte 255 comes back as sbyte -1 while ReadByte still returns true, so it is told apart
		// from end of file.
		Assert.Equal(-1, value);
		Assert.True(Module1.UnreadByte(&value, file));
		// The pushback flag at 12 is still set, so ungetc refuses a second byte.
		Assert.False(Module1.UnreadByte(&value, file));
		value = 0;
		Assert.True(Module1.ReadByte(&value, file));
		Assert.Equal(-1, value);
		Assert.False(Module1.ReadByte(&value, file));
		Assert.Equal(-1, value);
		Assert.Equal(0, Module1.setvbuf(file, null, 64, 0u));
		Assert.Equal(-1, Module1.setvbuf(file, null, 1, 0u));
		Module1.fclose(file);
		// r maps to FileMode.Open; fopen turns the resulting IOException into null.
		Assert.True(Module1.fopen(Native.Text(path + ".missing"), Native.Text("r")) == null);
	}

	[Fact]
	public void ReadsTheClock()
	{
		long stored = 0;
		long now = Module1.GetTime(&stored);
		Assert.Equal(now, stored);
		Assert.InRange(now, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 5, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		int* fields = (int*)Module1.LocalTime(&now);
		DateTime local = DateTimeOffset.FromUnixTimeSeconds(now).LocalDateTime;
		// Field 8, the daylight-saving flag, is left out of the comparison.
		Assert.Equal(new[] { local.Second, local.Minute, local.Hour, local.Day, local.Month - 1, local.Year - 1900, (int)local.DayOfWeek, local.DayOfYear - 1 }, new[] { fields[0], fields[1], fields[2], fields[3], fields[4], fields[5], fields[6], fields[7] });
	}

	[Fact]
	public void TakesASquareRoot()
	{
		Assert.Equal(1.4142135f, Module1.sqrtf(2f));
	}

	[Fact]
	public void CreatesDirectoriesAndDeletesFiles()
	{
		string path = Native.TempPath();
		fixed (char* name = path)
		{
			Assert.NotEqual(0, Module1.CreateDirectory(name, null));
			// Zero because the directory made just above now exists.
			Assert.Equal(0, Module1.CreateDirectory(name, null));
		}
		fixed (char* name = Path.Combine(path, "a", "b"))
		{
			// Zero because the parent directory a does not exist.
			Assert.Equal(0, Module1.CreateDirectory(name, null));
		}
		File.WriteAllText(Path.Combine(path, "file"), "x");
		fixed (char* name = Path.Combine(path, "file"))
		{
			Assert.NotEqual(0, Module1.DeleteFile(name));
			Assert.Equal(0, Module1.DeleteFile(name));
		}
		Assert.True(Directory.Exists(path));
	}
}
