namespace CompilerGenerated
{
    /// <summary>
    /// Lets a parameterless callable serve as a GUI.WindowFunction; the window id passed in is
    /// ignored.
    /// </summary>
    [System.Serializable()]
    sealed class CallableWindowFunctionAdapter
    {
        protected ___callable0 _fromFunctionType;
        public CallableWindowFunctionAdapter(___callable0 from)
        {
            _fromFunctionType = from;
        }
        public void Invoke(int capacity)
        {
            _fromFunctionType();
        }
        public static UnityEngine.GUI.WindowFunction Adapt(___callable0 from)
        {
            return new UnityEngine.GUI.WindowFunction(new CallableWindowFunctionAdapter(from).Invoke);
        }
    }
}
