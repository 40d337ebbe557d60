using System;
using System.IO;
using Xunit;

public unsafe class Md5Tests
{
	private static string Digest(MD5* md5)
	{
		byte[] digest = new byte[16];
		System.Runtime.InteropServices.Marshal.Copy((IntPtr)((int)md5 + 88), digest, 0, 16);
		return BitConverter.ToString(digest);
	}

	[Fact]
	public void DigestsFilesAndStreams()
	{
		string path = Native.TempPath();
		byte[] data = new byte[3000];
		new Random(7).NextBytes(data);
		File.WriteAllBytes(path, data);
		string expected = BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(data));

		MD5* md5 = Module1.Md5Construct((MD5*)Module1.@new(108u), Module1.fopen(Native.Text(path), Native.Text("rb")));
		Assert.Equal(expected, Digest(md5));
		Assert.Equal(1, *(sbyte*)((int)md5 + 104));

		std.gf* stream = Module1.IfstreamConstruct((std.gf*)Module1.@new(140u), Native.Text(path));
		Assert.Equal(expected, Digest(Module1.Md5Construct((MD5*)Module1.@new(108u), stream)));
		Assert.True(Module1.IsEof((std.ios_base*)((int)stream + 88)));

		File.WriteAllText(path, "abc");
		stream = Module1.IfstreamConstruct((std.gf*)Module1.@new(140u), Native.Text(path));
		Assert.Equal("90-01-50-98-3C-D2-4F-B0-D6-96-3F-7D-28-E1-7F-72", Digest(Module1.Md5Construct((MD5*)Module1.@new(108u), (std.ax*)stream)));
	}
}
