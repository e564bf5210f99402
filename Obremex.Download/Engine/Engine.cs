/*
 * Runs script source inside the process. CSharpScript compiles C# into an in-memory assembly that
 * references every loaded assembly with a file location, and Call invokes the first public static
 * method with the requested name. PythonScript runs Python source once in its own IronPython
 * scope, with the loaded assemblies made available to it, and then calls the functions that source
 * defined by name.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Reflection;
using IronPython.Hosting;
using Microsoft.CSharp;
using Microsoft.Scripting.Hosting;

namespace Obremex.Download.Engine
{
    /// <summary>
    /// 在运行时编译C#脚本，引用已加载的程序集
    /// </summary>
    public class CSharpScript
    {
        public Assembly Compile(string sourceCode)
        {
            CompilerParameters parameters = new CompilerParameters { GenerateInMemory = true };
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Dynamic assemblies, and assemblies without a file location, are skipped because
                // the compiler takes references as file paths.
                if (!assembly.IsDynamic && !string.IsNullOrEmpty(assembly.Location))
                {
                    parameters.ReferencedAssemblies.Add(assembly.Location);
                }
            }
            using (CSharpCodeProvider provider = new CSharpCodeProvider())
            {
                CompilerResults results = provider.CompileAssemblyFromSource(parameters, sourceCode);
                if (results.Errors.HasErrors)
                {
                    // Only errors are joined into the exception message, one per line. Warnings
                    // alone do not stop compilation.
                    throw new InvalidOperationException(string.Join("\r\n", results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => e.ToString())));
                }
                return results.CompiledAssembly;
            }
        }

        /// <summary>
        /// 调用脚本中名为method的公共静态方法
        /// </summary>
        public object Call(string sourceCode, string method, object[] args)
        {
            // Each call compiles the source again into a new assembly. Types are searched in
            // GetTypes order, and the first with a matching public static method wins. Several
            // public static overloads of that name in one type make GetMethod throw.
            foreach (Type type in Compile(sourceCode).GetTypes())
            {
                MethodInfo mi = type.GetMethod(method, BindingFlags.Public | BindingFlags.Static);
                if (mi != null)
                {
                    return mi.Invoke(null, args);
                }
            }
            throw new MissingMethodException(method);
        }
    }

    /// <summary>
    /// 用IronPython运行Python脚本中的函数
    /// </summary>
    public class PythonScript
    {
        private readonly ScriptEngine engine = Python.CreateEngine();
        private readonly ScriptScope scope;

        public PythonScript(string sourceCode)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!assembly.IsDynamic)
                {
                    // Loading the assemblies lets the script import their namespaces.
                    engine.Runtime.LoadAssembly(assembly);
                }
            }
            scope = engine.CreateScope();
            // Running the source now defines its functions in the scope, so errors in the script
            // surface from the constructor.
            engine.Execute(sourceCode, scope);
        }

        public static PythonScript FromFile(string path)
        {
            // A missing file gives null rather than an exception, so callers must check the
            // result.
            return File.Exists(path) ? new PythonScript(File.ReadAllText(path)) : null;
        }

        public bool HasMethod(string method)
        {
            // This is true for any variable defined in the scope, not only for functions.
            return scope.ContainsVariable(method);
        }

        public object Call(string method, params object[] args)
        {
            // A null args array is replaced by an array holding one null, so the function is
            // called with a single None argument.
            return engine.Operations.Invoke(scope.GetVariable(method), args ?? new object[] { null });
        }
    }
}
