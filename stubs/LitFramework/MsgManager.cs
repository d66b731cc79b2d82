// Stand-in for LitFramework's message bus (MsgManager/MsgArgs): handlers keyed by message enum value.
using System;
using System.Collections.Generic;

public class MsgManager : LitFramework.Singleton.Singleton<MsgManager>
{
    private readonly Dictionary<object, List<Action<MsgArgs>>> _handlers = new Dictionary<object, List<Action<MsgArgs>>>();

    public void Register<T>(T msg, Action<MsgArgs> handler)
    {
        if (!_handlers.TryGetValue(msg, out var list))
        {
            _handlers[msg] = list = new List<Action<MsgArgs>>();
        }
        list.Add(handler);
    }

    public void UnRegister<T>(T msg, Action<MsgArgs> handler)
    {
        if (_handlers.TryGetValue(msg, out var list))
        {
            list.Remove(handler);
        }
    }

    /// <summary>
    /// Calls every handler registered for msg at the moment of the call, in registration order.
    /// </summary>
    public void Broadcast<T>(T msg, MsgArgs args = null)
    {
        if (_handlers.TryGetValue(msg, out var list))
        {
            foreach (var handler in list.ToArray())
            {
                handler(args);
            }
        }
    }
}

public class MsgArgs
{
    private readonly object[] _args;

    public MsgArgs(params object[] args)
    {
        _args = args;
    }

    /// <summary>
    /// The value at index; a boxed int is read back as an enum.
    /// </summary>
    public T Get<T>(int index)
    {
        var value = _args[index];
        if (typeof(T).IsEnum && value is int)
        {
            return (T)Enum.ToObject(typeof(T), value);
        }
        return (T)value;
    }
}
