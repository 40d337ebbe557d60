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
		form.Close();
		Assert.True(form.IsDisposed);
		Assert.True(disposed);
	}

	[Fact]
	public void ModuleInitializersRunInFileOrder()
	{
		// InitInfinityCopy reads what InitInfinity wrote before it.
		Assert.Equal(double.PositiveInfinity, Module1.bzt);
		Assert.Equal(vc_attributes.AccessType.ReadWrite, Module1.bzw);
	}
}
