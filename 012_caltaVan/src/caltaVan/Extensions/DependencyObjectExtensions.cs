/*
 * Adds each given behavior, in order, to the behavior collection that the Xaml Behaviors
 * Interaction helper holds for a WPF dependency object.
 */
using System.Collections.Generic;
using System.Windows;
using Microsoft.Xaml.Behaviors;
namespace caltaVan.Extensions;

public static class DependencyObjectExtensions {
    public static void AddBehavior(this DependencyObject obj,params IEnumerable<Behavior> behaviors) {
        var bc = Interaction.GetBehaviors(obj);
        foreach(var behavior in behaviors) {
            bc.Add(behavior);
        }
    }
}
