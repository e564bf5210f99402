// Stand-in for the Windows script control (MSScriptControl): the JavaScript it is given runs on Jint.
using Jint;

namespace MSScriptControl
{
    public interface ScriptControl
    {
        bool UseSafeSubset { get; set; }
        string Language { get; set; }
        void AddCode(string code);
        object Run(string procedureName, ref object[] parameters);
    }

    public class ScriptControlClass : ScriptControl
    {
        private readonly Engine engine = new Engine();

        public bool UseSafeSubset { get; set; }
        /// <summary>
        /// This value is only stored: code always runs as JavaScript here, unlike the Windows
        /// control, which picks its engine from it.
        /// </summary>
        public string Language { get; set; }

        public void AddCode(string code)
        {
            engine.Execute(code);
        }

        public object Run(string procedureName, ref object[] parameters)
        {
            return engine.Invoke(procedureName, parameters).ToObject();
        }
    }
}
