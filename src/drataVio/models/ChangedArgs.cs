/*
 * Event arguments carrying a model's previous instance and its replacement, as Old and Now.
 */
using System;

namespace drataVio.models
{
  public class ChangedArgs<T> : EventArgs where T : ChangeEventSource<T>
  {
    private T _old;
    private T _new;

    public ChangedArgs(T old, T now) { _old = old; _new = now;}

    public T Old
    {
      get { return _old; }
    }

    public T Now
    {
      get { return _new; }
    }
  }
}
