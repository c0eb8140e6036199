using System;

namespace Tarneeb.Utils
{
    /// <summary>
    /// Five-argument action, used where System.Action offers no shape the code wants to name.
    /// </summary>
    public delegate void myAction<T1, T2, T3, T4, T5>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);

    /// <summary>
    /// Calls a delegate only when it is set, so an action nobody subscribed to is skipped quietly.
    /// Usable as a static call or as an extension on the action.
    /// </summary>
    public static class ActionHelper
    {
        public static void CallAction(this Action action)
        {
            if (action != null)
                action();
        }

        public static void CallAction<T>(this Action<T> action, T arg)
        {
            if (action != null)
                action(arg);
        }

        public static void CallAction<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
        {
            if (action != null)
                action(arg1, arg2);
        }

        public static void CallAction<T1, T2, T3, T4, T5>(this myAction<T1, T2, T3, T4, T5> action,
            T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5)
        {
            if (action != null)
                action(arg1, arg2, arg3, arg4, arg5);
        }
    }
}
