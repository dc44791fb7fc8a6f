/*
 * Builds a Java library in three steps: it compiles the sources under usercode\src with javac into
 * bin\classes, runs javadoc with the BADoclet doclet to write an XML description, and zips the
 * classes plus an optional "additional" folder into a jar. Each step implements ProcessRunner,
 * with Start giving a status message and Run giving a ProcessResult. All steps read shared static
 * paths (usercode, javabin, internalLibsFolder, additionalLibsFolder, libraryName, platform),
 * which must be set before any Run. External tools go through runProcess, which gathers their
 * streams into static buffers, so only one process should run at a time.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
namespace Telnorel
{
    class ProcessHelper
    {
        private static StringBuilder output;
        private static StringBuilder error;
        /// <summary>
        /// Shared configuration for every step; usercode is the project root, and relative paths
        /// such as "src" and "bin\classes" resolve against it.
        /// </summary>
        public static string internalLibsFolder, usercode, libraryName, ignoreString, additionalLibsFolder = "", javabin ="", platform="";
        public static string androidjar { get { return Path.Combine(platform, "android.jar"); } }
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern uint GetShortPathName(string lpszLongPath,
       [Out] char[] lpszShortPath, int cchBuffer);
        /// <summary>
        /// Asks Windows for the 8.3 short form of a path so that tool command lines avoid spaces;
        /// with throwError set, any space left in the result throws.
        /// </summary>
        public static string getShortPath(string longpath, bool throwError)
        {
            char[] shortpath = new char[256];
            GetShortPathName(longpath, shortpath, shortpath.Length);
            for (int i = 0; i < shortpath.Length; i++)
            {
                if (shortpath[i] == ' ')
                {
                    if (throwError)
                        throw new Exception("Path contains illegal characters. Please install Basic4android in a path without spaces (this issue is related to Android SDK).");
                }
                // The call fills at most 256 chars and ends the result with a null; the text
                // before the first null is the path. If the call writes nothing, the buffer is all
                // nulls and an empty string comes back.
                if (shortpath[i] == '\0')
                    return new string(shortpath, 0, i);
            }
            return new string(shortpath);
        }
        private static string quote(string s)
        {
            return "\"" + s + "\"";
        }
        private static string quote(string s1, string s2)
        {
            return "\"" + Path.Combine(s1, s2) + "\"";
        }
        /// <summary>
        /// Walks a folder tree. A file that matches fileSuffix (or any file when fileSuffix is
        /// null) is added to keptFiles, if that list is given, and is never deleted. Other files
        /// are deleted when delete is set, unless read-only; read-only ones are added to the list
        /// instead.
        /// </summary>
        public static void collectRecursive(string dir, bool delete, List<string> keptFiles, string fileSuffix)
        {
            foreach (string file in Directory.GetFiles(dir))
            {
                // An empty suffix matches every file, because EndsWith("") is always true.
                if (keptFiles != null && (fileSuffix == null || file.EndsWith(fileSuffix)))
                {
                    keptFiles.Add(file);
                    continue;
                }
                FileInfo fi = new FileInfo(file);
                if (fi.IsReadOnly == false)
                {
                    if (delete)
                        File.Delete(file);
                }
                else
                {
                    if (keptFiles != null)
                        keptFiles.Add(file);
                }
            }
            foreach (string sub in Directory.GetDirectories(dir))
            {
                collectRecursive(sub, delete, keptFiles, fileSuffix);
            }
            // Runs after the recursion, so folders emptied below are removed bottom-up; a folder
            // ending in bin\classes is kept, so the compile output root stays in place.
            if (delete && Directory.GetDirectories(dir).Length == 0 && Directory.GetFiles(dir).Length == 0 && dir.EndsWith(@"bin\classes") == false)
                Directory.Delete(dir);
        }
        private static void collectJavaFiles(string basePath, List<string> files)
        {
            foreach (string f in Directory.GetFiles(basePath, "*.java"))
            {
                files.Add(f);
            }
            foreach (string sub in Directory.GetDirectories(basePath))
            {
                collectJavaFiles(sub, files);
            }
        }
        internal interface ProcessRunner
        {
            string Start();
            ProcessResult Run();
        }
        internal class CompileCode : ProcessRunner
        {
            public string Start()
            {
                return "Compiling Java code.";
            }
            /// <summary>
            /// Returns the quoted jars as one ';'-separated string with a trailing ';', for example
            /// "\"C:\\L\\Core.jar\";". The b4j branch uses jFX, jCore and the jfxrt.jar of the JRE
            /// next to javabin; otherwise it uses B4AShared and Core. Every jar in usercode\libs is
            /// then added.
            /// </summary>
            public static string createClassPath()
            {
                    StringBuilder cp = new StringBuilder();
                    if (LibraryCompiler.Form1.b4j)
                    {
                        cp.Append(quote(Path.Combine(internalLibsFolder, "jFX.jar"))).Append(";");
                        cp.Append(quote(Path.Combine(internalLibsFolder, "jCore.jar"))).Append(";");
                        cp.Append(quote(Path.Combine(javabin, @"..\jre\lib\jfxrt.jar"))).Append(";");
                    }
                    else
                    {
                        cp.Append(quote(Path.Combine(internalLibsFolder, "B4AShared.jar"))).Append(";");
                        cp.Append(quote(Path.Combine(internalLibsFolder, "Core.jar"))).Append(";");
                    }
                    if (Directory.Exists(Path.Combine(usercode, "libs")))
                    {
                        foreach (string f in Directory.GetFiles(Path.Combine(usercode, "libs"), "*.jar"))
                        {
                            cp.Append(quote(f)).Append(";");
                        }
                    }
                return cp.ToString();
            }
            /// <summary>
            /// Returns every .java file under usercode\src, at any depth, as quoted paths separated
            /// by spaces, ready to append to a javac or javadoc command line.
            /// </summary>
            public static string createJavaFiles()
            {
                List<string> files = new List<string>();
                collectJavaFiles(Path.Combine(usercode, "src"), files);
                StringBuilder sb = new StringBuilder();
                foreach (string file in files)
                {
                    sb.Append(quote(file)).Append(" ");
                }
                return sb.ToString();
            }
            public ProcessResult Run()
            {
                Process p = new Process();
                p.StartInfo.FileName = Path.Combine(javabin, "javac.exe");
                Console.WriteLine("exists: " + Directory.Exists(Path.Combine(usercode, @"bin\classes\")).ToString());
                // Creates bin\classes if missing, trying up to 10 times with 300 ms pauses until
                // the folder exists. If it already exists, stale writable files and empty
                // subfolders are cleared instead.
                if (!Directory.Exists(Path.Combine(usercode, @"bin\classes\")))
                {
                    for (int i = 0; i<10; i++)
                    {
                        Directory.CreateDirectory(Path.Combine(usercode, @"bin\classes\"));
                        if (!Directory.Exists(Path.Combine(usercode, @"bin\classes\")))
                        {
                            Thread.Sleep(300);
                            Directory.CreateDirectory(Path.Combine(usercode, @"bin\classes\"));
                        }
                        else
                        {
                            break;
                        }
                        Console.WriteLine(i);
                    }
                }
                else
                {
                    collectRecursive(Path.Combine(usercode, @"bin\classes"), true, null, "");
                }
                Console.WriteLine("exists2: " + Directory.Exists(Path.Combine(usercode, @"bin\classes\")).ToString());
                // "-d bin\classes" and "-sourcepath src" are relative to the working directory
                // that runProcess sets to usercode. Android builds add android.jar as the boot
                // class path and target Java 1.7; b4j builds use the default JDK classes.
                p.StartInfo.Arguments = "-d " + quote(@"bin\classes") + (LibraryCompiler.Form1.b4j? " " :  " -bootclasspath " + quote(androidjar) + " -target 1.7 -source 1.7") + 
                       " -Xmaxerrs 1 -Xlint:none " +
                       " -J-Xmx512m  -version -encoding UTF-8 -sourcepath src -cp " + createClassPath() + 
                       " " + createJavaFiles();
                ProcessResult  r = runProcess(p, true);
                // javac output is added to the error text, so callers read both streams from one
                // field.
                r.error += "\r\n" + r.output;
                return r;
            }
        }
        internal class RunDoclet : ProcessRunner
        {
            public string Start()
            {
                return "Creating XML file.";
            }
            public ProcessResult Run()
            {
                Process p = new Process();
                string ignore = "";
                // Any double quotes are removed from the ignore list before it is quoted, so it
                // cannot end the quoted argument early.
                if (ignoreString != null && ignoreString.Length > 0)
                    ignore = " -b4aignore " + quote(ignoreString.Replace("\"", ""));
                p.StartInfo.FileName = Path.Combine(javabin, "javadoc.exe");
                // The doclet is loaded from the application's startup folder and writes
                // <libraryName>.xml into additionalLibsFolder; it uses the same class path and
                // source files as the compile step.
                p.StartInfo.Arguments = "-doclet BADoclet -docletpath " + quote(Application.StartupPath) + (LibraryCompiler.Form1.b4j? " " : " -bootclasspath " + quote(androidjar)) + " -classpath " +
                    CompileCode.createClassPath() + " -sourcepath src -b4atarget " + quote(Path.Combine(additionalLibsFolder, libraryName + ".xml")) +
                ignore + " " + CompileCode.createJavaFiles();
                return runProcess(p, true);
            }
        }
        internal class CreateLibraryJar : ProcessRunner
        {
            public string Start()
            {
                return "Creating jar file.";
            }
            /// <summary>
            /// Returns exitCode 0 on success; any exception becomes exitCode -1 with its message as
            /// the error.
            /// </summary>
            public ProcessResult Run()
            {
                ProcessResult r = new ProcessResult();
                try
                {
                    Dictionary<string, List<string>> filesForJar = new Dictionary<string, List<string>>();

                    string jarFile;
                    List<string> files = new List<string>();
                    List<string> modifiedFiles = new List<string>();
                    // Gathers the .class files under bin\classes (other files there are gathered
                    // only when read-only).
                    collectRecursive(Path.Combine(usercode, @"bin\classes"), false, files, ".class");
                    string parent = Path.Combine(usercode, @"bin\classes");
                    foreach (string f in files)
                    {
                        // Turns each path into a jar entry name relative to its folder, using
                        // forward slashes: usercode\bin\classes\a\B.class becomes "a/B.class".
                        string partial = f.Substring(parent.Length + 1);
                        partial = partial.Replace("\\", "/");
                        modifiedFiles.Add(partial);
                    }
                    // Maps each source folder to its entry names, so WriteZipFile can find each
                    // file on disk again.
                    filesForJar[parent] = modifiedFiles;
                    if (Directory.Exists(Path.Combine(usercode, "additional")))
                    {
                        List<string> filesAdditional = new List<string>();
                        List<string> modifiedFilesAdditional = new List<string>();
                        // A null suffix keeps every file in the additional folder, so resources go
                        // into the jar as well as classes.
                        collectRecursive(Path.Combine(usercode, "additional"), false, filesAdditional, null);
                        string parent2 = Path.Combine(usercode, "additional");
                        foreach (string f in filesAdditional)
                        {
                            string partial = f.Substring(parent2.Length + 1);
                            partial = partial.Replace("\\", "/");
                            modifiedFilesAdditional.Add(partial);
                        }
                        filesForJar[parent2] = modifiedFilesAdditional;
                    }
                        jarFile = Path.Combine(additionalLibsFolder, libraryName + ".jar");
                        // The old jar must be removed first: WriteZipFile opens with
                        // FileMode.OpenOrCreate, which does not shorten an existing file, so a
                        // longer old jar would leave stray bytes after the new archive.
                        File.Delete(jarFile);
                        WriteZipFile(filesForJar, jarFile);
                }
                catch (Exception e)
                {
                    r.exitCode = -1;
                    r.error = e.Message;
                }
                return r;
            }
            private void  WriteZipFile(Dictionary<string, List<string>> parentAndFiles, string targetFile)
            {

                // Writes one zip entry per name at compression level 9, with the current time and
                // the read-only flag carried over. A name ending in "/" becomes a directory entry
                // with no data.
                using (ZipOutputStream zs = new ZipOutputStream(new FileStream(targetFile, FileMode.OpenOrCreate)))
                {
                zs.SetLevel(9);
                byte[] buffer = new byte[4096];
                foreach (KeyValuePair<string, List<string>> kv in parentAndFiles)
                {
                    string parent = kv.Key;
                    List<string> files = kv.Value;
                    foreach (string f in files)
                    {
                        ZipEntry entry = new ZipEntry(f);
                        if (!f.EndsWith("/"))
                        {
                            FileInfo fi = new FileInfo(Path.Combine(parent, f));
                            entry.Size = fi.Length;
                            if (fi.IsReadOnly)
                                entry.ExternalFileAttributes = (int)FileAttributes.ReadOnly;
                            entry.DateTime = DateTime.Now;
                            zs.PutNextEntry(entry);
                            using (FileStream fileStream = File.OpenRead(Path.Combine(parent, f)))
                            {
                                int sourceBytes;
                                do
                                {
                                    // Copies in 4096-byte blocks until Read returns 0; the last
                                    // Write of 0 bytes adds nothing.
                                    sourceBytes = fileStream.Read(buffer, 0, buffer.Length);
                                    zs.Write(buffer, 0, sourceBytes);
                                } while (sourceBytes > 0);
                            }

                        }
                        else
                            zs.PutNextEntry(entry);
                    }
                }
                zs.Finish();
                zs.Close();
                }
            }

        }
        /// <summary>
        /// exitCode is -1 for timeouts and jar errors; otherwise it is the process's own exit code.
        /// </summary>
        internal class ProcessResult
        {
            public int exitCode;
            public string error, output;
            public string additionalMessage;
            public override string ToString()
            {
                return "ExitCode: " + exitCode + "\nOutput:\n" + output + "\nError:\n" + error;
            }
        }
        /// <summary>
        /// Starts p in usercode's short path with stderr always captured, and stdout too when
        /// listenToOutput is set. It waits up to 40 seconds and returns exit code, error and
        /// output. A missing executable throws with a hint to configure paths.
        /// </summary>
        internal static ProcessResult runProcess(Process p, bool listenToOutput)
        {
            p.StartInfo.WorkingDirectory = getShortPath(usercode, false);
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.StandardOutputEncoding = Encoding.UTF8;
            if (listenToOutput)
                p.StartInfo.RedirectStandardOutput = true;
        
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;
                if (!File.Exists(p.StartInfo.FileName))
                {
                    throw new Exception("Cannot find: " + p.StartInfo.FileName + "\r\nPlease configure paths (Tools - Configure Paths).");
                }
                p.Start();
                if (listenToOutput)
                {
                    // The buffers are static and replaced on each call, so the event handlers
                    // write into the buffers of the current run.
                    output = new StringBuilder();
                    p.OutputDataReceived += p_OutputDataReceived;
                    p.BeginOutputReadLine();
                }
                error = new StringBuilder();
                p.ErrorDataReceived += p_ErrorDataReceived;
                p.BeginErrorReadLine();
                // On timeout the process is killed and -1 is returned, with the captured streams
                // in output.
                if (p.WaitForExit(40000) == false)
                {
                    p.Kill();
                p.Close();
                return new ProcessResult { exitCode = -1, error = "Process timed out.\r\nYou can change the timeout value under Tools - IDE Options.",
                    output = error.ToString() + "\r\n" + output.ToString()
                };
                }
                // WaitForExit can return before the async readers have delivered their last lines,
                // so this waits for both streams to reach end-of-file before the buffers are read.
                waitOne("error", p);
                if (listenToOutput)
                    waitOne("output", p);
                // ExitCode is read before Close, because Close frees the process information it
                // comes from.
                ProcessResult r = new ProcessResult { exitCode = p.ExitCode };
                p.Close();
                r.error = error.ToString();
                if (listenToOutput)
                    r.output = output.ToString();
                return r;
            }
            /// <summary>
            /// Uses reflection to read the non-public Process field named fieldName (the async
            /// stream reader) and that object's "eofEvent", then waits up to 5 seconds for it to be
            /// set. If either field is missing in the running .NET implementation, GetField returns
            /// null and the call throws.
            /// </summary>
            static void waitOne(string fieldName, Process p)
        {
            System.Reflection.FieldInfo fieldInfo = typeof(Process).GetField(fieldName,
System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            object obj = fieldInfo.GetValue(p);
            System.Threading.ManualResetEvent mre = (System.Threading.ManualResetEvent)obj.GetType().GetField("eofEvent",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(obj);
            if (!mre.WaitOne(5000, false))
                Console.WriteLine("wait one blocked.");
        }

        private static void p_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Empty lines and the null that marks end of stream are skipped, so blank lines in
            // tool output are dropped.
            if (!string.IsNullOrEmpty(e.Data))
            {
                error.AppendLine(e.Data);
            }
        }

        private static void p_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Data))
            {
                output.AppendLine(e.Data);
            }
        }
    }
}
