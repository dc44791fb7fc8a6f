/*
 * Keeps the seven text fields and the b4j checkbox in an INI file next to the executable, and runs
 * a three-step build when Compile is pressed. On load, each stored value whose key matches a
 * control's Name fills that control. On Compile, every value is saved first, then copied into
 * static ProcessHelper fields and the static b4j flag. After that, the compile, jar and doclet
 * steps run in that order, and the first non-zero exit code or exception is logged and ends the
 * run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Telnorel;
using Telnorel.Other;
namespace LibraryCompiler
{
    public partial class Form1 : Form
    {
        public static CultureInfo cul = CultureInfo.InvariantCulture;
        /// <summary>
        /// Static, so the last Compile press sets it for the whole process, not for one window.
        /// </summary>
        public static bool b4j;
        private static string iniFile { get { return Path.Combine(Application.StartupPath, "LibraryCompiler.ini"); } }
        /// <summary>
        /// Keys in the INI file are the controls' Name values, so renaming a control orphans its
        /// stored setting.
        /// </summary>
        private TextBox[] fields;
        public Form1()
        {
            InitializeComponent();
            // Must follow InitializeComponent, or the array would hold nulls.
            fields = new TextBox[] { txtJavaBin, txtPlatform, txtLibraries, txtAdditionalLibs, txtProject, txtLibraryName, txtIgnore };
        }
        private void Form1_Load(object sender, EventArgs e)
        {
            if (!File.Exists(iniFile))
                return;
            IDictionary<string, string> m = INIList.Load(iniFile);
            string v;
            foreach (TextBox t in fields)
            {
                if (m.TryGetValue(t.Name, out v))
                    t.Text = v;
            }
            // bool.Parse throws on anything but True or False, so a hand-edited value can break
            // loading.
            if (m.TryGetValue(chkB4J.Name, out v))
                chkB4J.Checked = bool.Parse(v);
        }
        private void log(string s)
        {
            txtLog.AppendText(s + "\r\n");
        }
        private void btnCompile_Click(object sender, EventArgs e)
        {
            INIList ini = new INIList();
            foreach (TextBox t in fields)
                ini.Add(t.Name, t.Text);
            ini.Add(chkB4J.Name, chkB4J.Checked);
            // Saved before any step runs, so settings persist even when the build then fails.
            ini.Save(iniFile);
            ProcessHelper.javabin = txtJavaBin.Text;
            ProcessHelper.platform = txtPlatform.Text;
            ProcessHelper.internalLibsFolder = txtLibraries.Text;
            ProcessHelper.additionalLibsFolder = txtAdditionalLibs.Text;
            ProcessHelper.usercode = txtProject.Text;
            ProcessHelper.libraryName = txtLibraryName.Text;
            ProcessHelper.ignoreString = txtIgnore.Text;
            b4j = chkB4J.Checked;
            try
            {
                foreach (ProcessHelper.ProcessRunner step in new ProcessHelper.ProcessRunner[] {
                    new ProcessHelper.CompileCode(), new ProcessHelper.CreateLibraryJar(), new ProcessHelper.RunDoclet() })
                {
                    log(step.Start());
                    ProcessHelper.ProcessResult r = step.Run();
                    // Stopping here keeps later steps from running on a failed result, so no jar
                    // is reported.
                    if (r.exitCode != 0)
                    {
                        log(r.ToString());
                        return;
                    }
                }
                // The reported path is built from the form fields and is not checked for
                // existence.
                log("Library created: " + Path.Combine(txtAdditionalLibs.Text, txtLibraryName.Text + ".jar"));
            }
            catch (Exception ex)
            {
                log(ex.Message);
            }
        }
    }
}
