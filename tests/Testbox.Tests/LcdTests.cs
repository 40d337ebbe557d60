using Xunit;

public unsafe class LcdTests
{
	private static void Type(dpLCDMODULE* lcd, string text)
	{
		foreach (char character in text)
		{
			Module1.LcdInput(lcd, character);
		}
	}

	private static string Row(dpLCDMODULE* lcd, int row)
	{
		return new string((sbyte*)((int)lcd + row * 16), 0, 16);
	}

	[Fact]
	public void CodesDriveTheTwoRows()
	{
		dpLCDMODULE* lcd = Module1.LcdModuleConstruct((dpLCDMODULE*)Module1.@new(48u));
		Type(lcd, "HELLO");
		Module1.LcdInput(lcd, 130);
		Type(lcd, "AB");
		foreach (int code in new[] { 2, 4, 1, 0 })
		{
			Module1.LcdInput(lcd, code);
		}
		// An escaped cell number moves the cursor; an escaped value of 32 or more is dropped.
		Module1.LcdInput(lcd, 131);
		Module1.LcdInput(lcd, 5);
		Type(lcd, "X");
		Module1.LcdInput(lcd, 131);
		Module1.LcdInput(lcd, 40);
		Type(lcd, "Y");
		Assert.Equal("HELLOXY         ", Row(lcd, 0));
		Assert.Equal("AB^>}\\          ", Row(lcd, 1));

		Module1.LcdInput(lcd, 128);
		Assert.Equal(new string(' ', 32), Row(lcd, 0) + Row(lcd, 1));
		// Text or code 0 running past the last cell sends the cursor back to cell 0.
		Module1.LcdInput(lcd, 131);
		Module1.LcdInput(lcd, 30);
		Type(lcd, "ABCD");
		Assert.Equal("CD              ", Row(lcd, 0));
		Assert.Equal("              AB", Row(lcd, 1));
		Module1.LcdInput(lcd, 131);
		Module1.LcdInput(lcd, 31);
		Type(lcd, "\0\0\0");
		Assert.Equal("\\\\              ", Row(lcd, 0));
		Assert.Equal("              A\\", Row(lcd, 1));
		Assert.Equal(2, *(int*)((int)lcd + 40));
		Module1.LcdModuleDestroy(lcd);
	}
}
