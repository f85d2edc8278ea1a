using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;
public class Probe
{
    readonly ITestOutputHelper o;
    public Probe(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void P()
    {
        o.WriteLine("prod=" + Application.ProductName);
        o.WriteLine("appdata=" + Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        o.WriteLine("local=" + Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
        o.WriteLine("xdg=" + Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"));
        o.WriteLine("base=" + AppDomain.CurrentDomain.BaseDirectory);
        o.WriteLine("entry=" + System.Reflection.Assembly.GetEntryAssembly());
        var m1 = new Mutex(true, "Local\\probe_x", out bool a);
        var m2 = new Mutex(true, "Local\\probe_x", out bool b);
        o.WriteLine("mutex " + a + " " + b);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", "/tmp/xx");
        o.WriteLine("appdata2=" + Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        Assert.True(false);
    }
}
