// Stand-in for the compiler's vc_attributes: the two enums the module's initializers set.
namespace vc_attributes
{
	internal enum YesNoMaybe
	{
		Yes,
		No,
		Maybe
	}

	internal enum AccessType
	{
		NoAccess,
		Read,
		Write,
		ReadWrite
	}
}
