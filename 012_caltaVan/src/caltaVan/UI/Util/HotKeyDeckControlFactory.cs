/*
 * Creates hot-key deck controls by mapping a requested type to a new instance of one of three
 * known classes.
 */
using System;
using HotKeysUtility;

namespace caltaVan.UI.Util;

public static class HotKeyDeckControlFactory
{
    private static HotKeyDeckControlBase CreateHotKeyDeckControl(Type t)
    {
        if (t == typeof (HotKeyDeckControlBase))
            return new HotKeyDeckControlBase();
        if (t == typeof (HotKeyDeckControlDesigner))
            return new HotKeyDeckControlDesigner();
        return t == typeof (HotKeyDeckControlRuntime) ? new HotKeyDeckControlRuntime() : null;
    }
  
    /// <summary>
    /// Any other T, including a subclass, gets null from the private method, and the cast returns
    /// null.
    /// </summary>
    public static T CreateHotKeyDeckControl<T>() where T : HotKeyDeckControlBase => (T) CreateHotKeyDeckControl(typeof (T));
}
