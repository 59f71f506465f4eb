/*
 * Wraps a parameterless callable so it can serve as a UnityEngine GUI window function. Adapt
 * stores the callable in a new adapter and returns a delegate bound to Invoke.
 */
namespace CompilerGenerated
{
    [System.Serializable()]
    sealed class CallableWindowFunctionAdapter
    {
        protected ParameterlessCallable _fromFunctionType;
        public CallableWindowFunctionAdapter(ParameterlessCallable from)
        {
            _fromFunctionType = from;
        }
        /// <summary>
        /// The window id is dropped because the wrapped callable takes no arguments.
        /// </summary>
        public void Invoke(int windowId)
        {
            _fromFunctionType();
        }
        public static UnityEngine.GUI.WindowFunction Adapt(ParameterlessCallable from)
        {
            return new UnityEngine.GUI.WindowFunction(new CallableWindowFunctionAdapter(from).Invoke);
        }
    }
}
