namespace CompilerGenerated
{
    /// <summary>
    /// A parameterless callable, as CallableWindowFunctionAdapter adapts to a window function.
    /// </summary>
    public delegate void ParameterlessCallable();
}
