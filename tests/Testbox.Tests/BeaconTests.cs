/*
 * Builds beacon messages in zero-filled native memory and checks what the Module1 accessors decode
 * from them. Beacon writes one hex digit value a byte from offset 280 and sets the read flag at
 * 376. The tests then read the decoded fields and the strings at 56, 112, 140, 224 and 252. A read
 * flag of 1 yields decoded values, while 0 yields empty text and zero numbers.
 */
using Xunit;

public unsafe class BeaconTests
{
	/// <summary>
	/// A beacon whose digits count up from 0 (so the hex id shows each position), with the given
	/// digits written from each start.
	/// </summary>
	private static dpEPIRB* Beacon(sbyte read, params (int start, sbyte[] digits)[] fields)
	{
		// @new zero-fills, so each untouched string slot reads as an empty inline string, and the
		// digit bytes from 328 up to the flag stay 0.
		dpEPIRB* beacon = (dpEPIRB*)Module1.@new(384u);
		for (int index = 0; index < 48; index++)
		{
			*(sbyte*)((int)beacon + 280 + index) = (sbyte)(index % 16);
		}
		foreach ((int start, sbyte[] digits) in fields)
		{
			for (int index = 0; index < digits.Length; index++)
			{
				*(sbyte*)((int)beacon + 280 + start + index) = digits[index];
			}
		}
		*(sbyte*)((int)beacon + 376) = read;
		return beacon;
	}

	[Fact]
	public void DecodesLongAndShortMessages()
	{
		dpEPIRB* beacon = Beacon(1, (0, new sbyte[] { 2, 15, 10, 3, 6 }), (32, new sbyte[] { 0, 4, 0, 6, 0, 2, 9, 0, 1, 6, 0, 0 }));
		Assert.Equal("566", Module1.GetCountryCode(beacon));
		Assert.Equal("566", new string(Module1.chd((std.av*)((int)beacon + 252))));
		Assert.Equal("Long format - Alarm mode", Module1.GetMessageFormat(beacon));
		// FFFE is followed by digits 0 to 31: first the written 2, 15, 10, 3, 6, then the count
		// resuming at 5. The short id at 977 stops after digit 23.
		Assert.Equal("FFFE2FA3656789ABCDEF0123456789ABCDEF", Module1.GetHexId(beacon));
		Assert.Equal(4060290, Module1.GetFrequency(beacon));
		Assert.Equal(4060280, Module1.GetFrequencyChannel(beacon));
		Assert.Equal("406.029,0 MHz", Module1.GetFrequencyText(beacon));
		Assert.Equal(100, Module1.GetScaledValue(beacon));

		beacon = Beacon(1, (0, new sbyte[] { 13, 0, 6, 3, 6 }), (24, new sbyte[] { 0, 4, 0, 6, 0, 3, 1, 0, 0, 3, 2, 0 }));
		Assert.Equal("566", Module1.GetCountryCode(beacon));
		Assert.Equal("Short format - Self-Test mode", Module1.GetMessageFormat(beacon));
		Assert.Equal("FFFED063656789ABCDEF01234567", Module1.GetHexId(beacon));
		Assert.Equal(4060310, Module1.GetFrequency(beacon));
		Assert.Equal(4060310, Module1.GetFrequencyChannel(beacon));
		Assert.Equal("406.031,0 MHz", Module1.GetFrequencyText(beacon));
		Assert.Equal(20, Module1.GetScaledValue(beacon));

		// A text longer than the inline buffer, then a shorter one into the same string.
		Module1.cox((std.av*)((int)beacon + 56), Native.Text("Vessel name and call sign"));
		Assert.Equal("Vessel name and call sign", Module1.GetString56(beacon));
		// Owner is copied into the heap buffer the longer text left. cox reallocates only when the
		// new length exceeds both 15 and the capacity.
		Module1.cox((std.av*)((int)beacon + 56), Native.Text("Owner"));
		Assert.Equal("Owner", Module1.GetString56(beacon));
		Module1.cox((std.av*)((int)beacon + 224), Native.Text("Position"));
		Assert.Equal("Position", Module1.GetString224(beacon));
		// This string was never written, so its zero capacity selects the inline buffer, whose
		// first byte is 0.
		Assert.Equal("", Module1.GetString112(beacon));
	}

	[Fact]
	public void UnreadBeaconGivesEmptyValues()
	{
		dpEPIRB* beacon = Beacon(0, (0, new sbyte[] { 2, 15, 10 }));
		Assert.Equal("", Module1.GetCountryCode(beacon));
		Assert.Equal("", Module1.GetMessageFormat(beacon));
		// Even unread, the hex id keeps its FFFE prefix, and the frequency channel at 1001 stays
		// nonzero.
		Assert.Equal("FFFE", Module1.GetHexId(beacon));
		Assert.Equal(0, Module1.GetFrequency(beacon));
		Assert.Equal(4060250, Module1.GetFrequencyChannel(beacon));
		Assert.Equal("0 MHz", Module1.GetFrequencyText(beacon));
		Assert.Equal(0, Module1.GetScaledValue(beacon));
		Assert.Equal("", Module1.GetString140(beacon));
	}
}
