using System.Reflection;
using System.Runtime.CompilerServices;
using caltaVan.Forms;
using caltaVan.UI.Enums;
using caltaVan.UI.Main;

namespace DalmeTix.Tests.caltaVan;

// Windows put in one link group follow each other's symbol; a window of another group does not.
// WinForms makes no window on Linux: the windows and the main form are never constructed or shown,
// and are listed among the open forms as showing them would.
public class LinkGroupTests
{
    internal static T Uninitialized<T>()
    {
        var form = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
        GC.SuppressFinalize(form);
        return form;
    }

    // The main form, never constructed, with the group symbol versions it keeps.
    internal static BaseMain MainForm()
    {
        var main = Uninitialized<BaseMain>();
        typeof(BaseMain).GetField("_groupSymbolVersions", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(main, new Dictionary<string, long>());
        return main;
    }

    // Runs the action with the windows listed among the open forms.
    internal static void WithOpenForms(BaseForm[] windows, Action action)
    {
        var openForms = System.Windows.Forms.Application.OpenForms;
        var add = openForms.GetType().GetMethod("Add", BindingFlags.Instance | BindingFlags.NonPublic)!;
        var remove = openForms.GetType().GetMethod("Remove", BindingFlags.Instance | BindingFlags.NonPublic)!;
        foreach (var window in windows) add.Invoke(openForms, [window]);
        try
        {
            action();
        }
        finally
        {
            foreach (var window in windows) remove.Invoke(openForms, [window]);
        }
    }

    [Fact]
    public void ASymbolGoesToTheOtherWindowsOfTheGroupOnly()
    {
        var main = MainForm();
        var (sender, sameGroup, otherGroup, noGroup) = (Uninitialized<BaseForm>(), Uninitialized<BaseForm>(), Uninitialized<BaseForm>(), Uninitialized<BaseForm>());
        sender.GroupName = "A";
        sameGroup.GroupName = "A";
        otherGroup.GroupName = "B";
        noGroup.GroupName = "x";

        WithOpenForms([sender, sameGroup, otherGroup, noGroup],
            () => main.OnSymbol("MSFT", sender.GroupName, sender, GroupSymbolChangeStatus.NoChartsRequested));

        Assert.Equal("MSFT", sameGroup.CurrentSymbol);
        Assert.Equal((null, null, null), (otherGroup.CurrentSymbol, noGroup.CurrentSymbol, sender.CurrentSymbol));
        Assert.Equal(1, main.GetGroupSymbolVersion("A"));
    }
}
