/*
 * Drives Form1 end to end through its controls, as a user would. Each test gets a fresh temp
 * folder with project/src, out and emptybin, and the INI beside the executable is deleted before
 * and after each test so settings never carry over. compile fills the text boxes by control name,
 * sets the checkbox, clicks Compile and returns the log. library points the form at the JDK and
 * platform under the stubs folder and builds Lib into out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using LibraryCompiler;
using Telnorel.Other;
using Xunit;

public class Form1Tests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    /// <summary>
    /// Same path Form1 uses, so tests can inspect and clear what the form saved.
    /// </summary>
    readonly string ini = Path.Combine(Application.StartupPath, "LibraryCompiler.ini");
    /// <summary>
    /// Four levels up from the test binaries' folder.
    /// </summary>
    readonly string stubs = Path.GetFullPath(Path.Combine(Application.StartupPath, "../../../../stubs"));

    public Form1Tests()
    {
        Directory.CreateDirectory(Path.Combine(dir, "project", "src"));
        Directory.CreateDirectory(Path.Combine(dir, "out"));
        Directory.CreateDirectory(Path.Combine(dir, "emptybin"));
        // Without this, Form1_Load would restore values left by an earlier test.
        File.Delete(ini);
    }

    public void Dispose()
    {
        File.Delete(ini);
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Values passed to compile are matched to these names by position.
    /// </summary>
    static string[] names = { "txtJavaBin", "txtPlatform", "txtLibraries", "txtAdditionalLibs", "txtProject", "txtLibraryName", "txtIgnore" };

    /// <summary>Fills Form1 with the values in the order of names, presses Compile and returns the log.</summary>
    string compile(bool b4j, params string[] values)
    {
        using (Form1 form = new Form1())
        {
            // Showing the form raises Load, which reads the INI before the fields are overwritten
            // below.
            form.Show();
            // Fewer values than names leave the remaining boxes as loaded, e.g. six values leave
            // txtIgnore untouched.
            for (int i = 0; i < values.Length; i++)
                form.Controls[names[i]].Text = values[i];
            ((CheckBox)form.Controls["chkB4J"]).Checked = b4j;
            ((Button)form.Controls["btnCompile"]).PerformClick();
            // PerformClick runs the whole build synchronously, so the log is complete here.
            return form.Controls["txtLog"].Text;
        }
    }

    [Fact]
    public void SettingsComeBackInANewWindow()
    {
        string[] values = { Path.Combine(dir, "emptybin"), "p", "l", Path.Combine(dir, "out"), Path.Combine(dir, "project"), "Lib", "a.b,c" };
        // This build fails on the empty bin folder, yet the settings are still written.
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
        // In this input, "no equals" ends reading, so z is never seen, while k keeps its last
        // value 2.
        IDictionary<string, string> m = INIList.Load(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes("a=b=c\nk=1\nk=2\nno equals\nz=9\n"))));
        Assert.Equal("b=c", m["a"]);
        Assert.Equal("2", m["k"]);
        Assert.False(m.ContainsKey("z"));
    }

    void write(string file, string text)
    {
        file = Path.Combine(dir, file);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
    }

    /// <summary>Compiles the project folder into out/Lib.jar and out/Lib.xml with the stand-in JDK and platform.</summary>
    string library(bool b4j, string ignore = "")
    {
        // The libs folder is never created here, and out serves as the additional libraries
        // folder.
        return compile(b4j, Path.Combine(stubs, "jdk", "bin"), Path.Combine(stubs, "platform"), Path.Combine(dir, "libs"), Path.Combine(dir, "out"), Path.Combine(dir, "project"), "Lib", ignore);
    }

    List<string> jarEntries()
    {
        List<string> names = new List<string>();
        using (ZipFile zip = new ZipFile(Path.Combine(dir, "out", "Lib.jar")))
        {
            foreach (ZipEntry e in zip)
                names.Add(e.Name);
        }
        return names;
    }

    void writeTwoPackages(string greeting)
    {
        write("project/src/com/ex/a/Greeter.java", "package com.ex.a;\npublic class Greeter {\n    /** Greets by name. */\n    public String greet(String name) { return " + greeting + "; }\n}\n");
        write("project/src/com/ex/b/Helper.java", "package com.ex.b;\npublic class Helper { public int count; }\n");
    }

    [Fact]
    public void AndroidModeLibraryHoldsClassesOfBothPackagesAndAdditionalFiles()
    {
        Directory.CreateDirectory(Path.Combine(dir, "project", "libs"));
        write("dep/src/dep/Dep.java", "package dep;\npublic class Dep { public static String hello(String s) { return \"Hello \" + s; } }\n");
        // Builds Dep.jar into project/libs first; the Greeter build below only compiles if that
        // jar is found.
        Assert.Contains("Library created", compile(false, Path.Combine(stubs, "jdk", "bin"), Path.Combine(stubs, "platform"), Path.Combine(dir, "libs"), Path.Combine(dir, "project", "libs"), Path.Combine(dir, "dep"), "Dep"));
        writeTwoPackages("dep.Dep.hello(name)");
        // Files under project/additional are expected at the jar root, as res/x.txt.
        write("project/additional/res/x.txt", "x");
        string log = library(false);
        Assert.Contains("Compiling Java code.\r\nCreating jar file.\r\nCreating XML file.\r\nLibrary created", log);
        // An exact sorted list, so any extra entry in the jar fails the test.
        Assert.Equal(new[] { "com/ex/a/Greeter.class", "com/ex/b/Helper.class", "res/x.txt" }, jarEntries().OrderBy(n => n));
        string xml = File.ReadAllText(Path.Combine(dir, "out", "Lib.xml"));
        // The XML lines are separated by bare \n, not \r\n.
        Assert.Contains("<name>com.ex.a.Greeter</name>\n<method>\n<name>greet</name>\n<returntype>java.lang.String</returntype>\n<parameter>\n<name>name</name>\n<type>java.lang.String</type>\n</parameter>\n<comment>Greets by name.</comment>", xml);
    }

    [Fact]
    public void LambdaCompilesInB4jModeButNotAtAndroidLevel()
    {
        write("project/src/l/Lambda.java", "package l;\npublic class Lambda { public Runnable r = () -> {}; }\n");
        // Android mode compiles at source level 7, so the lambda fails and no jar is written; b4j
        // mode accepts it.
        Assert.Contains("lambda expressions are not supported in -source 7", library(false));
        Assert.False(File.Exists(Path.Combine(dir, "out", "Lib.jar")));
        Assert.Contains("Library created", library(true));
        Assert.Contains("l/Lambda.class", jarEntries());
    }

    [Fact]
    public void IgnoredPackageIsLeftOutOfTheXmlButNotTheJar()
    {
        writeTwoPackages("name");
        // Ignore takes a package name: it is left out of Lib.xml while its class stays in the jar.
        Assert.Contains("Library created", library(false, "com.ex.b"));
        string xml = File.ReadAllText(Path.Combine(dir, "out", "Lib.xml"));
        Assert.Contains("com.ex.a.Greeter", xml);
        Assert.DoesNotContain("com.ex.b", xml);
        Assert.Contains("com/ex/b/Helper.class", jarEntries());
    }

    [Fact]
    public void CompilingAgainDropsClassesOfDeletedSourcesAndKeepsReadOnlyFiles()
    {
        writeTwoPackages("name");
        library(false);
        File.Delete(Path.Combine(dir, "project", "src", "com", "ex", "b", "Helper.java"));
        write("project/bin/classes/keep.txt", "k");
        // A read-only file in bin/classes must survive the rebuild and end up in the jar, while
        // the class of the deleted Helper.java must be gone.
        new FileInfo(Path.Combine(dir, "project", "bin", "classes", "keep.txt")).IsReadOnly = true;
        Assert.Contains("Library created", library(false));
        List<string> entries = jarEntries();
        Assert.DoesNotContain("com/ex/b/Helper.class", entries);
        Assert.Contains("com/ex/a/Greeter.class", entries);
        Assert.Contains("keep.txt", entries);
    }
}
