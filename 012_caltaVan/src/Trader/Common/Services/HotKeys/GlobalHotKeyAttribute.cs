/*
 * Marker attribute with no members that can be applied only to fields.
 */
using System;

namespace Trader.Common.Services.HotKeys;

[AttributeUsage(AttributeTargets.Field)]
public class GlobalHotKeyAttribute : Attribute
{
    
}
