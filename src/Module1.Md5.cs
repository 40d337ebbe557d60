internal partial class Module1
{
	/// <summary>
	/// Feeds a byte block: whole 64-byte blocks are transformed, the rest waits in the buffer at
	/// 24.
	/// </summary>
	internal static unsafe void Md5Update(MD5* md5, byte* input, uint length)
	{
		// Bytes already waiting in the buffer are the low bit-count word in bytes, mod 64: after
		// 100 bytes the count is 800, 800 >> 3 = 100, and 100 & 63 = 36.
		uint index = *(uint*)((int)md5 + 16) >> 3 & 63u;
		// The bit count is 64 bits wide: low word at 16, high word at 20.
		*(uint*)((int)md5 + 16) += length << 3;
		// With unsigned wrap, a low word smaller than what was just added means it overflowed, so
		// one is carried into the high word.
		if (*(uint*)((int)md5 + 16) < length << 3)
		{
			*(uint*)((int)md5 + 20) += 1u;
		}
		*(uint*)((int)md5 + 20) += length >> 29;
		uint partLength = 64u - index;
		uint offset = 0u;
		// Enough input to fill the buffer: it is completed and transformed, then whole blocks are
		// transformed straight from the input. With index 36 and length 100, partLength is 28, one
		// block runs from input+28, and the last 8 bytes wait at buffer index 0.
		if (length >= partLength)
		{
			Module1.Md5Copy((byte*)((int)md5 + 24 + (int)index), input, partLength);
			Module1.Md5Transform(md5, (byte*)((int)md5 + 24));
			for (offset = partLength; offset + 63u < length; offset += 64u)
			{
				Module1.Md5Transform(md5, input + offset);
			}
			index = 0u;
		}
		// When the buffer was not filled, offset stays 0 and all of the input waits after the
		// buffered bytes; the copy may be zero bytes long.
		Module1.Md5Copy((byte*)((int)md5 + 24 + (int)index), input + offset, length - offset);
	}

	/// <summary>
	/// One compression of a 64-byte block into the four state words at 0-12.
	/// </summary>
	internal static unsafe void Md5Transform(MD5* md5, byte* block)
	{
		// The steps work on copies, which are added back into the state after step 64, so the
		// state carries over from block to block.
		uint a = *(uint*)md5;
		uint b = *(uint*)((int)md5 + 4);
		uint c = *(uint*)((int)md5 + 8);
		uint d = *(uint*)((int)md5 + 12);
		uint* x = stackalloc uint[16];
		// The 64 block bytes become the 16 words x that the steps below index.
		Module1.Md5Decode(x, block, 64u);
		// The four rounds have 16 steps each. a, b, c and d rotate roles from step to step, and
		// each round reads x in its own order.
		Module1.Md5FF(&a, b, c, d, x[0], 7u, 0xd76aa478u);
		Module1.Md5FF(&d, a, b, c, x[1], 12u, 0xe8c7b756u);
		Module1.Md5FF(&c, d, a, b, x[2], 17u, 0x242070dbu);
		Module1.Md5FF(&b, c, d, a, x[3], 22u, 0xc1bdceeeu);
		Module1.Md5FF(&a, b, c, d, x[4], 7u, 0xf57c0fafu);
		Module1.Md5FF(&d, a, b, c, x[5], 12u, 0x4787c62au);
		Module1.Md5FF(&c, d, a, b, x[6], 17u, 0xa8304613u);
		Module1.Md5FF(&b, c, d, a, x[7], 22u, 0xfd469501u);
		Module1.Md5FF(&a, b, c, d, x[8], 7u, 0x698098d8u);
		Module1.Md5FF(&d, a, b, c, x[9], 12u, 0x8b44f7afu);
		Module1.Md5FF(&c, d, a, b, x[10], 17u, 0xffff5bb1u);
		Module1.Md5FF(&b, c, d, a, x[11], 22u, 0x895cd7beu);
		Module1.Md5FF(&a, b, c, d, x[12], 7u, 0x6b901122u);
		Module1.Md5FF(&d, a, b, c, x[13], 12u, 0xfd987193u);
		Module1.Md5FF(&c, d, a, b, x[14], 17u, 0xa679438eu);
		Module1.Md5FF(&b, c, d, a, x[15], 22u, 0x49b40821u);
		Module1.Md5GG(&a, b, c, d, x[1], 5u, 0xf61e2562u);
		Module1.Md5GG(&d, a, b, c, x[6], 9u, 0xc040b340u);
		Module1.Md5GG(&c, d, a, b, x[11], 14u, 0x265e5a51u);
		Module1.Md5GG(&b, c, d, a, x[0], 20u, 0xe9b6c7aau);
		Module1.Md5GG(&a, b, c, d, x[5], 5u, 0xd62f105du);
		Module1.Md5GG(&d, a, b, c, x[10], 9u, 0x02441453u);
		Module1.Md5GG(&c, d, a, b, x[15], 14u, 0xd8a1e681u);
		Module1.Md5GG(&b, c, d, a, x[4], 20u, 0xe7d3fbc8u);
		Module1.Md5GG(&a, b, c, d, x[9], 5u, 0x21e1cde6u);
		Module1.Md5GG(&d, a, b, c, x[14], 9u, 0xc33707d6u);
		Module1.Md5GG(&c, d, a, b, x[3], 14u, 0xf4d50d87u);
		Module1.Md5GG(&b, c, d, a, x[8], 20u, 0x455a14edu);
		Module1.Md5GG(&a, b, c, d, x[13], 5u, 0xa9e3e905u);
		Module1.Md5GG(&d, a, b, c, x[2], 9u, 0xfcefa3f8u);
		Module1.Md5GG(&c, d, a, b, x[7], 14u, 0x676f02d9u);
		Module1.Md5GG(&b, c, d, a, x[12], 20u, 0x8d2a4c8au);
		Module1.Md5HH(&a, b, c, d, x[5], 4u, 0xfffa3942u);
		Module1.Md5HH(&d, a, b, c, x[8], 11u, 0x8771f681u);
		Module1.Md5HH(&c, d, a, b, x[11], 16u, 0x6d9d6122u);
		Module1.Md5HH(&b, c, d, a, x[14], 23u, 0xfde5380cu);
		Module1.Md5HH(&a, b, c, d, x[1], 4u, 0xa4beea44u);
		Module1.Md5HH(&d, a, b, c, x[4], 11u, 0x4bdecfa9u);
		Module1.Md5HH(&c, d, a, b, x[7], 16u, 0xf6bb4b60u);
		Module1.Md5HH(&b, c, d, a, x[10], 23u, 0xbebfbc70u);
		Module1.Md5HH(&a, b, c, d, x[13], 4u, 0x289b7ec6u);
		Module1.Md5HH(&d, a, b, c, x[0], 11u, 0xeaa127fau);
		Module1.Md5HH(&c, d, a, b, x[3], 16u, 0xd4ef3085u);
		Module1.Md5HH(&b, c, d, a, x[6], 23u, 0x04881d05u);
		Module1.Md5HH(&a, b, c, d, x[9], 4u, 0xd9d4d039u);
		Module1.Md5HH(&d, a, b, c, x[12], 11u, 0xe6db99e5u);
		Module1.Md5HH(&c, d, a, b, x[15], 16u, 0x1fa27cf8u);
		Module1.Md5HH(&b, c, d, a, x[2], 23u, 0xc4ac5665u);
		Module1.Md5II(&a, b, c, d, x[0], 6u, 0xf4292244u);
		Module1.Md5II(&d, a, b, c, x[7], 10u, 0x432aff97u);
		Module1.Md5II(&c, d, a, b, x[14], 15u, 0xab9423a7u);
		Module1.Md5II(&b, c, d, a, x[5], 21u, 0xfc93a039u);
		Module1.Md5II(&a, b, c, d, x[12], 6u, 0x655b59c3u);
		Module1.Md5II(&d, a, b, c, x[3], 10u, 0x8f0ccc92u);
		Module1.Md5II(&c, d, a, b, x[10], 15u, 0xffeff47du);
		Module1.Md5II(&b, c, d, a, x[1], 21u, 0x85845dd1u);
		Module1.Md5II(&a, b, c, d, x[8], 6u, 0x6fa87e4fu);
		Module1.Md5II(&d, a, b, c, x[15], 10u, 0xfe2ce6e0u);
		Module1.Md5II(&c, d, a, b, x[6], 15u, 0xa3014314u);
		Module1.Md5II(&b, c, d, a, x[13], 21u, 0x4e0811a1u);
		Module1.Md5II(&a, b, c, d, x[4], 6u, 0xf7537e82u);
		Module1.Md5II(&d, a, b, c, x[11], 10u, 0xbd3af235u);
		Module1.Md5II(&c, d, a, b, x[2], 15u, 0x2ad7d2bbu);
		Module1.Md5II(&b, c, d, a, x[9], 21u, 0xeb86d391u);
		*(uint*)md5 += a;
		*(uint*)((int)md5 + 4) += b;
		*(uint*)((int)md5 + 8) += c;
		*(uint*)((int)md5 + 12) += d;
	}

	/// <summary>
	/// Feeds a C file from where it stands to its end.
	/// </summary>
	internal static unsafe void dkh(MD5* md5, _iobuf* @file)
	{
		// The 1024-byte scratch block holds each batch of characters and is freed once the file is
		// read.
		byte* buffer = (byte*)Module1.@new(1024u);
		uint length;
		do
		{
			int character = 0;
			// A batch ends when the block is full or fgetc returns -1.
			for (length = 0u; length < 1024u && (character = Module1.fgetc(@file)) != -1; length += 1u)
			{
				buffer[length] = (byte)character;
			}
			Module1.Md5Update(md5, buffer, length);
		}
		while (length == 1024u);
		Module1.delete(buffer);
	}

	/// <summary>
	/// Feeds a good input stream to its end, which leaves its eof and fail bits set. The stream
	/// reads straight through the FILE at 76 of its file buffer.
	/// </summary>
	internal static unsafe void dkh(MD5* md5, std.ax* stream)
	{
		std.ba* ios = (std.ba*)((int)stream + 88);
		// A stream that is not good feeds nothing and keeps its state.
		if (Module1.IsGood((std.ios_base*)ios))
		{
			Module1.dkh(md5, Module1.StreamFile(ios));
			Module1.SetStateBits(ios, 3, false);
		}
	}

	/// <summary>
	/// Pads to 56 bytes past a block boundary, appends the bit count, and stores the digest at 88.
	/// </summary>
	internal static unsafe void dki(MD5* md5)
	{
		// The bit count in bytes 0-7, the padding (0x80, then zeros) from 8.
		byte* tail = (byte*)Module1.@new(72u);
		// The count is encoded before padding, because the padding updates below raise it.
		Module1.Md5Encode(tail, (uint*)((int)md5 + 16), 8u);
		// The zeros after 0x80 come from the zero fill that @new gives.
		tail[8] = 128;
		uint index = *(uint*)((int)md5 + 16) >> 3 & 63u;
		// The padding brings the length to 56 past a boundary. Index 20 takes 36 bytes, and index
		// 60 takes 60 bytes, reaching 120. Index 56 takes the most: 64 bytes, which is all that
		// lies after offset 8.
		Module1.Md5Update(md5, tail + 8, index < 56u ? 56u - index : 120u - index);
		// The eight count bytes complete the last block and trigger its transform.
		Module1.Md5Update(md5, tail, 8u);
		Module1.Md5Encode((byte*)((int)md5 + 88), (uint*)md5, 16u);
		// Input left in the buffer is wiped once the digest is stored.
		Module1.Md5Fill((byte*)((int)md5 + 24), 0, 64u);
		*(sbyte*)((int)md5 + 104) = 1;
		Module1.delete(tail);
	}
}
