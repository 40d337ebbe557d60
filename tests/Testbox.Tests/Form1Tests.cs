/*
 * Checks the form's shutdown and the module's static initialization. The first test reaches the
 * private components container by reflection, adds a component and expects closing the shown form
 * to dispose both. The second reads every field that the static constructor of Module1 sets. The
 * first access to a field runs that constructor, so all Init calls have finished before any value
 * is compared.
 */
using System.ComponentModel;
using System.Reflection;
using Testbox;
using Xunit;

public class Form1Tests
{
	[Fact]
	public void ClosingTheWindowDisposesTheFormAndItsComponents()
	{
		Form1 form = new Form1();
		IContainer container = (IContainer)typeof(Form1).GetField("components", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		Component component = new Component();
		bool disposed = false;
		component.Disposed += (sender, e) => disposed = true;
		container.Add(component);
		form.Show();
		// Close on a form opened with Show disposes it, which runs Dispose(true) and so
		// ReleaseComponents.
		form.Close();
		Assert.True(form.IsDisposed);
		Assert.True(disposed);
	}

	[Fact]
	public void ModuleInitializersSetEveryFieldInFileOrder()
	{
		vc_attributes.YesNoMaybe[] yesNoMaybe = { vc_attributes.YesNoMaybe.Yes, vc_attributes.YesNoMaybe.No, vc_attributes.YesNoMaybe.Maybe };
		Assert.Equal(yesNoMaybe, new[] { Module1.bnn, Module1.bnw, Module1.bnu });
		Assert.Equal(yesNoMaybe, new[] { Module1.bpr, Module1.bqa, Module1.bpy });
		Assert.Equal(yesNoMaybe, new[] { Module1.bsv, Module1.bth, Module1.btc });
		Assert.Equal(yesNoMaybe, new[] { Module1.bzy, Module1.caq, Module1.cah });
		vc_attributes.AccessType[] access = { vc_attributes.AccessType.NoAccess, vc_attributes.AccessType.Read, vc_attributes.AccessType.Write, vc_attributes.AccessType.ReadWrite };
		Assert.Equal(access, new[] { Module1.bnj, Module1.bnv, Module1.bni, Module1.bnl });
		Assert.Equal(access, new[] { Module1.bpn, Module1.bpz, Module1.bpm, Module1.bpp });
		Assert.Equal(access, new[] { Module1.bsr, Module1.btg, Module1.bsk, Module1.bst });
		Assert.Equal(access, new[] { Module1.bzu, Module1.cap, Module1.bzp, Module1.bzw });
		Assert.Equal(new[] { 32, 32, 32 }, new[] { Module1.bno, Module1.bps, Module1.bzz });
		// InitInfinityCopy reads what InitInfinity wrote before it.
		Assert.Equal(new[] { double.PositiveInfinity, double.PositiveInfinity }, new[] { Module1.bzn, Module1.bzt });
	}
}
