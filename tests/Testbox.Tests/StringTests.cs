/*
 * Tests native string comparing, searching, indexing and iterator subtraction. The String helper
 * builds a 28-byte string object with Module1.cox from native text. The Iterator helper writes a
 * container word and then a position word into 8 bytes. Error cases are expected to surface as
 * .NET argument exceptions.
 */
using System;
using Xunit;

public unsafe class StringTests
{
	private static std.av* String(string text)
	{
		return Module1.cox((std.av*)Module1.@new(28u), Native.Text(text));
	}

	private static std.dr* Iterator(int container, int position)
	{
		std.dr* iterator = (std.dr*)Module1.@new(8u);
		*(int*)iterator = container;
		*(int*)((int)iterator + 4) = position;
		return iterator;
	}

	[Fact]
	public void ComparesSearchesAndIndexes()
	{
		std.av* text = String("ABCABD");
		Assert.True(Module1.StringEquals(text, Native.Text("ABCABD")));
		Assert.False(Module1.StringEquals(text, Native.Text("ABCABE")));
		// Searching "ABD" from offset 0 with count 3 finds it at index 3.
		Assert.Equal(3u, Module1.FindString(text, Native.Text("ABD"), 0u, 3u));
		Assert.Equal('D', (char)*Module1.StringAt(text, 5u));
		Assert.Equal(2, Module1.IteratorDifference(Iterator(1, 9), Iterator(1, 7)));
		// Wide positions 20 and 10 give 5, half the gap, while narrow 9 and 7 give 2.
		Assert.Equal(5, Module1.WideIteratorDifference((std.dk*)Iterator(1, 20), (std.dk*)Iterator(1, 10)));
	}

	[Fact]
	public void OrderingAndErrorPaths()
	{
		std.av* text = String("ABC");
		Assert.Equal(0, Module1.CompareString(text, Native.Text("ABC")));
		// Equal prefixes rank by length: the shorter "AB" gives 1 and the longer "ABCD" gives -1.
		Assert.Equal(1, Module1.CompareString(text, Native.Text("AB")));
		Assert.Equal(-1, Module1.CompareString(text, Native.Text("ABCD")));
		Assert.True(Module1.CompareString(text, Native.Text("ABA")) > 0);
		Assert.True(Module1.CompareString(text, Native.Text("\u00ff")) < 0);
		// No match returns Module1.baw.
		Assert.Equal(Module1.baw, Module1.FindString(text, Native.Text("BD"), 0u, 2u));
		// An empty pattern at offset 3, the string's length, is found at 3.
		Assert.Equal(3u, Module1.FindString(text, Native.Text(""), 3u, 0u));
		// Offset 4 lies past the length of 3, so this throws.
		Assert.Throws<ArgumentOutOfRangeException>(() => Module1.CompareString(text, 4u, 1u, Native.Text("A"), 1u));
		Assert.Throws<ArgumentException>(() => Module1.StringAt(text, 4u));
		// Iterators from different containers, or with container 0, throw.
		Assert.Throws<ArgumentException>(() => Module1.IteratorDifference(Iterator(1, 9), Iterator(2, 7)));
		Assert.Throws<ArgumentException>(() => Module1.IteratorDifference(Iterator(0, 9), Iterator(0, 7)));
		Assert.Equal(2, Module1.IteratorDifference(Iterator(-4, 9), Iterator(2, 7)));
	}
}
