/*
 * Tests the native MD5 constructor on three kinds of input: a C file handle from fopen, an
 * input-stream view of an ifstream, and the ifstream itself. Every object is raw memory from
 * Module1.@new handed to a construct call. WriteFile puts text in a fresh temp file and returns
 * its path as native text. Digest reads the finished hash straight out of the object's memory.
 * Each result is checked against a fixed digest or against .NET's own MD5 over the same bytes.
 */
using System;
using System.IO;
using Xunit;

public unsafe class Md5Tests
{
	private static string Digest(MD5* md5)
	{
		// The byte at offset 104 must be 1 before the 16 bytes at offset 88 are taken as the
		// digest; the int casts assume 32-bit addresses.
		Assert.Equal(1, *(sbyte*)((int)md5 + 104));
		byte[] digest = new byte[16];
		System.Runtime.InteropServices.Marshal.Copy((IntPtr)((int)md5 + 88), digest, 0, 16);
		// BitConverter yields dash-separated uppercase pairs, so dashes are removed and the text
		// lowercased to match the literals.
		return BitConverter.ToString(digest).Replace("-", "").ToLowerInvariant();
	}

	private static sbyte* WriteFile(string text)
	{
		string path = Native.TempPath();
		File.WriteAllText(path, text);
		return Native.Text(path);
	}

	[Fact]
	public void DigestsACFile()
	{
		MD5* md5 = Module1.Md5Construct((MD5*)Module1.@new(108u), Module1.fopen(Md5Tests.WriteFile(""), Native.Text("rb")));
		Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", Md5Tests.Digest(md5));
		// Read in 1024-byte pieces: this file takes three.
		string path = Native.TempPath();
		byte[] data = new byte[3000];
		// Seed 7 makes the data the same on every run, and the expected digest comes from .NET's
		// MD5 over those bytes rather than a literal.
		new Random(7).NextBytes(data);
		File.WriteAllBytes(path, data);
		md5 = Module1.Md5Construct((MD5*)Module1.@new(108u), Module1.fopen(Native.Text(path), Native.Text("rb")));
		Assert.Equal(BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(data)).Replace("-", "").ToLowerInvariant(), Md5Tests.Digest(md5));
	}

	[Fact]
	public void DigestsAnInputStreamToItsEnd()
	{
		std.gf* stream = Module1.IfstreamConstruct((std.gf*)Module1.@new(140u), Md5Tests.WriteFile("abc"));
		// The same ifstream is passed through its std.ax* type, so this picks the input-stream
		// constructor.
		MD5* md5 = Module1.Md5Construct((MD5*)Module1.@new(108u), (std.ax*)stream);
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5Tests.Digest(md5));
		// The ios_base part sits 88 bytes into the stream, and eof there shows the constructor
		// read the stream to its end.
		Assert.True(Module1.IsEof((std.ios_base*)((int)stream + 88)));
	}

	[Fact]
	public void DigestsAFileStreamToItsEnd()
	{
		std.gf* stream = Module1.IfstreamConstruct((std.gf*)Module1.@new(140u), Md5Tests.WriteFile("12345678901234567890123456789012345678901234567890123456789012345678901234567890"));
		MD5* md5 = Module1.Md5Construct((MD5*)Module1.@new(108u), stream);
		// RFC 1321's longest test text: 80 bytes, more than one 64-byte block.
		Assert.Equal("57edf4a22be3c955ac49da2e2107b67a", Md5Tests.Digest(md5));
		Assert.True(Module1.IsEof((std.ios_base*)((int)stream + 88)));
	}
}
