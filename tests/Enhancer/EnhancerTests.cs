using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.Build.Framework;
using Microsoft.Build.Utilities;
using Microsoft.CSharp;
using Xunit;
using ZenreTra.Sdk.Enhancer;

namespace Tests.Enhancer
{
    /// <summary>
    /// VEnhance and the MSBuild task: the front door up to the licence check, and the
    /// enhancement the check guards, on a small assembly compiled here from a [Persistent] class.
    /// </summary>
    [Collection("Enhancer")]
    public class EnhancerTests
    {
        const string SampleSource =
            "using OpenAccess;\n" +
            "namespace Sample {\n" +
            "  [Persistent]\n" +
            "  public class Person {\n" +
            "    private string name;\n" +
            "    private int age;\n" +
            "    public Person() {}\n" +
            "    public Person(string name, int age) { this.name = name; this.age = age; }\n" +
            "    public string Name { get { return name; } set { name = value; } }\n" +
            "    public int Age { get { return age; } set { age = value; } }\n" +
            "    public string Describe() { return name + \" (\" + age + \")\"; }\n" +
            "    public int Score() {\n" +
            "      int s = 0;\n" +
            "      for (int i = 0; i < 200; i++) { if (i % 7 == 0) continue; s += i; }\n" +
            "      try { if (age > 100) throw new System.InvalidOperationException(); s += age; }\n" +
            "      catch (System.InvalidOperationException) { s = -1; }\n" +
            "      finally { s++; }\n" +
            "      switch (age % 3) { case 0: s += 10; break; case 1: s += 20; break; default: s += 30; break; }\n" +
            "      return s;\n" +
            "    }\n" +
            "  }\n" +
            "}\n";

        /// <summary>
        /// 96 hex digits, the form of a stored licence, whose signature does not verify.
        /// </summary>
        static readonly string ValidLookingLicence = string.Concat(new string[] {
            "0123456789ABCDEF", "0123456789ABCDEF", "0123456789ABCDEF", "0123456789ABCDEF", "0123456789ABCDEF", "0123456789ABCDEF" });

        static string OutDir
        {
            // CodeBase, not Location: the runner may run a shadow copy of this assembly alone.
            get { return Path.GetDirectoryName(new Uri(typeof(EnhancerTests).Assembly.CodeBase).LocalPath); }
        }

        /// <summary>
        /// A fresh folder with sample.dll compiled from SampleSource against the API assembly.
        /// </summary>
        static string CompileSample(string name)
        {
            return CompileSample(name, SampleSource);
        }

        static string CompileSample(string name, string source)
        {
            string dir = Path.Combine(Path.GetTempPath(), "enh-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            CompilerParameters p = new CompilerParameters();
            p.OutputAssembly = Path.Combine(dir, name + ".dll");
            p.ReferencedAssemblies.Add("System.dll");
            p.ReferencedAssemblies.Add(typeof(OpenAccess.PersistentAttribute).Assembly.Location);
            CompilerResults r = new CSharpCodeProvider().CompileAssemblyFromSource(p, source);
            Assert.False(r.Errors.HasErrors, r.Errors.Count > 0 ? r.Errors[0].ToString() : "");
            return p.OutputAssembly;
        }

        /// <summary>
        /// Runs VEnhance.exe under Mono with its registry in a folder of its own; returns the exit
        /// code, and stdout + stderr in output.
        /// </summary>
        static int RunVEnhance(string registry, out string output, params string[] args)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono");
            psi.Arguments = "\"" + Path.Combine(OutDir, "VEnhance.exe") + "\"";
            foreach (string a in args)
                psi.Arguments += " \"" + a + "\"";
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            using (Process proc = Process.Start(psi))
            {
                string err = proc.StandardError.ReadToEndAsync().Result;
                output = proc.StandardOutput.ReadToEnd() + err;
                proc.WaitForExit();
                return proc.ExitCode;
            }
        }

        static string NewRegistry(string licence)
        {
            string registry = Path.Combine(Path.GetTempPath(), "enh-reg-" + Guid.NewGuid().ToString("N"));
            if (licence != null)
            {
                // Mono's registry file for HKLM\Software\Renvizo\OpenAccess.
                string key = Path.Combine(registry, "LocalMachine/software/renvizo/openaccess");
                Directory.CreateDirectory(key);
                File.WriteAllText(Path.Combine(key, "values.xml"),
                    "<values>\n<value name=\"License\"\ntype=\"string\">" + licence + "</value>\n</values>");
            }
            return registry;
        }

        [Fact]
        public void VEnhance_WithoutArguments_PrintsBannerAndEveryOption()
        {
            string output;
            int rc = RunVEnhance(NewRegistry(null), out output);
            Assert.Equal(1, rc);
            Assert.Contains("OpenAccess .NET Enhancer, Version", output);
            Assert.Contains("Please specify assembly-file-name", output);
            foreach (string option in new string[] { "-assembly:<filename>", "-config:<filename>", "-debug[+|-]",
                                                     "-verbose[+|-]", "-verboseMode:<value>", "-reference:<filelist>" })
                Assert.Contains(option, output);
        }

        [Fact]
        public void VEnhance_UnknownOption_PrintsErrorAndExits1()
        {
            string output;
            Assert.Equal(1, RunVEnhance(NewRegistry(null), out output, "-bogus"));
            Assert.Contains("Error: Unknown command line parameter.", output);
            Assert.Contains("Usage: VEnhance [options]", output);
        }

        [Fact]
        public void VEnhance_LicenceThatDoesNotVerify_IsRefusedAndAssemblyKept()
        {
            string sample = CompileSample("sample");
            byte[] before = File.ReadAllBytes(sample);
            string output;
            int rc = RunVEnhance(NewRegistry(ValidLookingLicence), out output, "-assembly:" + sample);
            Assert.NotEqual(0, rc);
            Assert.Contains("No valid license for OpenAccess found.", output);
            Assert.Equal(before, File.ReadAllBytes(sample));
        }

        [Fact]
        public void VEnhance_NoLicence_NoTemporaryOneCanBeMade()
        {
            // With no licence stored the enhancer tries to make a temporary one, which needs the
            // private key that does not ship: the run fails before anything is enhanced.
            string sample = CompileSample("sample");
            byte[] before = File.ReadAllBytes(sample);
            string output;
            Assert.NotEqual(0, RunVEnhance(NewRegistry(null), out output, "-assembly:" + sample));
            Assert.DoesNotContain("Enhancing of", output);
            Assert.Equal(before, File.ReadAllBytes(sample));
        }

        [Fact]
        public void VEnhance_IntegerAndListOptionsAreParsed()
        {
            string output;
            int rc = RunVEnhance(NewRegistry(ValidLookingLicence), out output,
                "-verboseMode:4", "-reference:/nonexistent/a.dll,/nonexistent/b.dll", "-assembly:" + CompileSample("sample"));
            // Both options pass the parser, so the run gets as far as the licence check.
            Assert.NotEqual(0, rc);
            Assert.DoesNotContain("Usage: VEnhance", output);
            Assert.Contains("No valid license for OpenAccess found.", output);
        }

        /// <summary>
        /// The steps _CrossDomainRun takes once the licence is accepted (see EnhancerBehindLicenceCheck),
        /// checking that the copy it reads is not enhanced yet.
        /// </summary>
        class BehindLicenceCheck : Tests.Engine.Persistence.EnhancerBehindLicenceCheck
        {
            internal BehindLicenceCheck(string assembly) : base(assembly)
            {
            }

            protected override void InputLoaded(Assembly inAssembly)
            {
                Assert.False(OpenAccess.SPI.ConfigCollector.IsEnhanced(inAssembly, false));
            }
        }

        [Fact]
        public void EnhanceBehindLicenceCheck_PersistentClassImplementsPersistenceCapable()
        {
            string sample = CompileSample("enhanced");
            BehindLicenceCheck enhancer = new BehindLicenceCheck(sample);
            enhancer.CrossDomainRun();
            Assert.Equal(0, enhancer.Errors);

            // The input is loaded in this domain, so the rewritten file is loaded in a new one.
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = OutDir;
            AppDomain domain = AppDomain.CreateDomain("enhanced", null, setup);
            try
            {
                domain.SetData("file", sample);
                domain.DoCallBack(new CrossAppDomainDelegate(CheckEnhanced));
                Assert.Equal("ok", domain.GetData("result"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        static void CheckEnhanced()
        {
            try
            {
                Assembly asm = Assembly.LoadFrom((string)AppDomain.CurrentDomain.GetData("file"));
                Type person = asm.GetType("Sample.Person");
                Assert.True(typeof(OpenAccess.SPI.dataobjects.PersistenceCapable).IsAssignableFrom(person));
                Assert.True(OpenAccess.SPI.ConfigCollector.IsEnhanced(asm, false));

                object p = Activator.CreateInstance(person, new object[] { "Ann", 41 });
                OpenAccess.SPI.dataobjects.PersistenceCapable pc = (OpenAccess.SPI.dataobjects.PersistenceCapable)p;
                Assert.False(pc.OpenAccessEnhancedIsPersistent());
                Assert.False(pc.OpenAccessEnhancedIsDirty());
                Assert.Null(pc.OpenAccessEnhancedGetObjectId());
                // The field accesses of the rewritten methods go through the generated accessors.
                person.GetProperty("Age").SetValue(p, 42, null);
                Assert.Equal("Ann (42)", person.GetMethod("Describe").Invoke(p, null));
                // Branches, a switch and exception blocks survive the copy of the method body.
                Assert.Equal(17111, person.GetMethod("Score").Invoke(p, null));
                person.GetProperty("Age").SetValue(p, 101, null);
                Assert.Equal(30, person.GetMethod("Score").Invoke(p, null));

                // The static initializer registered the class with its fields and a prototype.
                OpenAccess.Reflect.Class cls = OpenAccess.RT.ClassHelper.FromType(person);
                OpenAccess.RT.PersistentClassesRegistry registry = OpenAccess.RT.PersistentClassesRegistry.getInstance();
                string[] names = registry.getFieldNames(cls);
                Array.Sort(names);
                Assert.Equal(new string[] { "age", "name" }, names);
                OpenAccess.SPI.dataobjects.PersistenceCapable fresh = registry.newInstance(cls, null);
                Assert.IsType(person, fresh);
                AppDomain.CurrentDomain.SetData("result", "ok");
            }
            catch (Exception e)
            {
                AppDomain.CurrentDomain.SetData("result", e.ToString());
            }
        }

        [Fact]
        public void EnhanceBehindLicenceCheck_ClassesNamingEachOtherAsGenericArgumentsAreEnhanced()
        {
            string sample = CompileSample("mutual", SampleSource.Replace("  [Persistent]\n  public class Person {",
                "  public class A : System.IComparable<B> { public int CompareTo(B o) { return 0; } }\n" +
                "  public class B : System.IComparable<A> { public int CompareTo(A o) { return 0; } }\n" +
                "  [Persistent]\n  public class Person {"));
            BehindLicenceCheck enhancer = new BehindLicenceCheck(sample);
            enhancer.CrossDomainRun();
            Assert.Equal(0, enhancer.Errors);
        }

        [Fact]
        public void EnhanceBehindLicenceCheck_UnsupportedFieldTypeIsReported()
        {
            string sample = CompileSample("unsupported", SampleSource.Replace(
                "private int age;", "private int age; private System.Collections.Generic.List<string> tags;"));
            BehindLicenceCheck enhancer = new BehindLicenceCheck(sample);
            StringWriter err = new StringWriter();
            TextWriter old = Console.Error;
            Console.SetError(err);
            try
            {
                enhancer.CrossDomainRun();
            }
            finally
            {
                Console.SetError(old);
            }
            Assert.Equal(1, enhancer.Errors);
            Assert.Contains("Unsupported field-type [System.Collections.Generic.List`1[System.String]] found for field [tags]", err.ToString());
        }

        [Fact]
        public void GeneratedMethod_ConstructorWrapperEmitsTheConstructorBody()
        {
            TypeBuilder tb = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("genctor"), AssemblyBuilderAccess.Run)
                .DefineDynamicModule("genctor").DefineType("C", TypeAttributes.Public);
            ConstructorBuilder cb = tb.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, Type.EmptyTypes);
            Type wrapper = typeof(EnhancerException).Assembly.GetType("ZenreTra.Sdk.Enhancer.GeneratedMethod");
            object method = Activator.CreateInstance(wrapper, new object[] { cb, Type.EmptyTypes });
            ILGenerator il = (ILGenerator)wrapper.GetMethod("GetILGenerator").Invoke(method, null);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, typeof(object).GetConstructor(Type.EmptyTypes));
            il.Emit(OpCodes.Ret);
            Assert.NotNull(Activator.CreateInstance(tb.CreateType()));
        }

        class BuildEngine : IBuildEngine
        {
            internal ArrayList Errors = new ArrayList();
            internal ArrayList Messages = new ArrayList();
            public void LogErrorEvent(BuildErrorEventArgs e) { Errors.Add(e.Message); }
            public void LogWarningEvent(BuildWarningEventArgs e) { Messages.Add(e.Message); }
            public void LogMessageEvent(BuildMessageEventArgs e) { Messages.Add(e.Message); }
            public void LogCustomEvent(CustomBuildEventArgs e) { Messages.Add(e.Message); }
            public bool BuildProjectFile(string projectFileName, string[] targetNames, IDictionary globalProperties, IDictionary targetOutputs) { return false; }
            public bool ContinueOnError { get { return false; } }
            public int LineNumberOfTaskNode { get { return 0; } }
            public int ColumnNumberOfTaskNode { get { return 0; } }
            public string ProjectFileOfTaskNode { get { return "test.proj"; } }
        }

        [Fact]
        public void MSBuildTask_RunsTheSameChainUpToTheLicenceCheck()
        {
            string sample = CompileSample("tasksample");
            byte[] before = File.ReadAllBytes(sample);
            string old = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            // The task enhances in a new application domain, which reads the registry folder anew.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", NewRegistry(ValidLookingLicence));
            try
            {
                OpenAccess.Enhancer.OpenAccessEnhancer task = new OpenAccess.Enhancer.OpenAccessEnhancer();
                BuildEngine engine = new BuildEngine();
                task.BuildEngine = engine;
                task.Assembly = new ITaskItem[] { new TaskItem(sample) };
                task.References = new ITaskItem[] { new TaskItem(typeof(OpenAccess.PersistentAttribute).Assembly.Location) };
                Assert.False(task.Execute());
                Assert.Contains("OpenAccess .NET Enhancer, Version " + task.Version + ", Copyright (C) 1996-2006 Renvizo", engine.Messages.ToArray());
                Assert.True(engine.Errors.Count == 1, string.Join("\n", (string[])engine.Errors.ToArray(typeof(string))));
                Assert.Contains("No valid license for OpenAccess found.", (string)engine.Errors[0]);
                Assert.Equal(before, File.ReadAllBytes(sample));
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", old);
            }
        }
    }
}
