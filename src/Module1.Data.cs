using System.Runtime.InteropServices;

/// <summary>
/// A 406 MHz beacon message: strings at 56, 112, 140, 224 and 252, one hex digit value a byte
/// from 280, the read flag byte at 376 and the long-format int at 380.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 384)]
internal struct dpEPIRB
{
}

/// <summary>
/// Two rows of 16 display cells at 0, the cursor int at 40 and the escape byte at 44.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct dpLCDMODULE
{
}

/// <summary>
/// State at 0, bit count at 16, input buffer at 24, digest at 88 and the finalized flag at 104.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 108)]
internal struct MD5
{
}

[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct dpReadData
{
}

internal partial class Module1
{
	internal static vc_attributes.YesNoMaybe bnn;
	internal static vc_attributes.YesNoMaybe bnw;
	internal static vc_attributes.YesNoMaybe bnu;
	internal static vc_attributes.AccessType bnj;
	internal static vc_attributes.AccessType bnv;
	internal static vc_attributes.AccessType bni;
	internal static vc_attributes.AccessType bnl;
	internal static int bno;
	internal static vc_attributes.YesNoMaybe bpr;
	internal static vc_attributes.YesNoMaybe bqa;
	internal static vc_attributes.YesNoMaybe bpy;
	internal static vc_attributes.AccessType bpn;
	internal static vc_attributes.AccessType bpz;
	internal static vc_attributes.AccessType bpm;
	internal static vc_attributes.AccessType bpp;
	internal static int bps;
	internal static vc_attributes.YesNoMaybe bsv;
	internal static vc_attributes.YesNoMaybe bth;
	internal static vc_attributes.YesNoMaybe btc;
	internal static vc_attributes.AccessType bsr;
	internal static vc_attributes.AccessType btg;
	internal static vc_attributes.AccessType bsk;
	internal static vc_attributes.AccessType bst;
	internal static vc_attributes.YesNoMaybe bzy;
	internal static vc_attributes.YesNoMaybe caq;
	internal static vc_attributes.YesNoMaybe cah;
	internal static vc_attributes.AccessType bzu;
	internal static vc_attributes.AccessType cap;
	internal static vc_attributes.AccessType bzp;
	internal static vc_attributes.AccessType bzw;
	internal static double bzn;
	internal static double bzt;
	internal static int bzz;

	/// <summary>
	/// The module's start-up initializers, in file order.
	/// </summary>
	static Module1()
	{
		Module1.InitYes1();
		Module1.InitNo1();
		Module1.InitMaybe1();
		Module1.InitNoAccess1();
		Module1.InitRead1();
		Module1.InitWrite1();
		Module1.InitReadWrite1();
		Module1.InitConstant1();
		Module1.InitYes2();
		Module1.InitNo2();
		Module1.InitMaybe2();
		Module1.InitNoAccess2();
		Module1.InitRead2();
		Module1.InitWrite2();
		Module1.InitReadWrite2();
		Module1.InitConstant2();
		Module1.InitYes3();
		Module1.InitNo3();
		Module1.InitMaybe3();
		Module1.InitNoAccess3();
		Module1.InitRead3();
		Module1.InitWrite3();
		Module1.InitReadWrite3();
		Module1.InitYes4();
		Module1.InitNo4();
		Module1.InitMaybe4();
		Module1.InitNoAccess4();
		Module1.InitRead4();
		Module1.InitWrite4();
		Module1.InitReadWrite4();
		Module1.InitInfinity();
		Module1.InitInfinityCopy();
		Module1.InitConstant3();
	}
}
