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
}
