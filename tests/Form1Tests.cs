using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using LibraryCompiler;
using Telnorel.Other;
using Xunit;

public class Form1Tests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    readonly string ini = Path.Combine(Application.StartupPath, "LibraryCompiler.ini");

    public Form1Tests()
    {
        Directory.CreateDirectory(Path.Combine(dir, "project", "src"));
        Directory.CreateDirectory(Path.Combine(dir, "out"));
        Directory.CreateDirectory(Path.Combine(dir, "emptybin"));
        File.Delete(ini);
    }

    public void Dispose()
    {
        File.Delete(ini);
        Directory.Delete(dir, true);
    }

    static string[] names = { "txtJavaBin", "txtPlatform", "txtLibraries", "txtAdditionalLibs", "txtProject", "txtLibraryName", "txtIgnore" };

    /// <summary>Fills Form1 with the values in the order of names, presses Compile and returns the log.</summary>
    string compile(bool b4j, params string[] values)
    {
        using (Form1 form = new Form1())
        {
            form.Show();
            for (int i = 0; i < values.Length; i++)
                form.Controls[names[i]].Text = values[i];
            ((CheckBox)form.Controls["chkB4J"]).Checked = b4j;
            ((Button)form.Controls["btnCompile"]).PerformClick();
            return form.Controls["txtLog"].Text;
        }
    }

    [Fact]
    public void SettingsComeBackInANewWindow()
    {
        string[] values = { Path.Combine(dir, "emptybin"), "p", "l", Path.Combine(dir, "out"), Path.Combine(dir, "project"), "Lib", "a.b,c" };
        compile(true, values);
        Assert.Contains("chkB4J=True", File.ReadAllLines(ini));
        using (Form1 form = new Form1())
        {
            form.Show();
            for (int i = 0; i < names.Length; i++)
                Assert.Equal(values[i], form.Controls[names[i]].Text);
            Assert.True(((CheckBox)form.Controls["chkB4J"]).Checked);
        }
    }

    [Fact]
    public void EmptyJavaBinFolderIsReportedAndWritesNoJar()
    {
        string log = compile(false, Path.Combine(dir, "emptybin"), "p", "l", Path.Combine(dir, "out"), Path.Combine(dir, "project"), "Lib");
        Assert.Contains("Cannot find: ", log);
        Assert.False(File.Exists(Path.Combine(dir, "out", "Lib.jar")));
    }

    [Fact]
    public void IniLoadSplitsAtFirstEqualsStopsAtLineWithoutEqualsAndLaterDuplicateWins()
    {
        IDictionary<string, string> m = INIList.Load(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes("a=b=c\nk=1\nk=2\nno equals\nz=9\n"))));
        Assert.Equal("b=c", m["a"]);
        Assert.Equal("2", m["k"]);
        Assert.False(m.ContainsKey("z"));
    }
}
