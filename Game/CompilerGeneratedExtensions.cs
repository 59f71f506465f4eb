/*
 * Extension methods that start a ParameterlessCallable asynchronously, always passing null as the
 * state object, and also null as the callback in the single-argument form.
 */
using System;
using CompilerGenerated;
public sealed class CompilerGeneratedExtensions
{
    private CompilerGeneratedExtensions()
    {
    }
    [Boo.Lang.Extension()]
    public static System.IAsyncResult BeginInvoke(ParameterlessCallable self, System.AsyncCallback callback)
    {
        return self.BeginInvoke(callback, null);
    }
    [Boo.Lang.Extension()]
    public static System.IAsyncResult BeginInvoke(ParameterlessCallable self)
    {
        return self.BeginInvoke(null, null);
    }
}
