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
    private static T Uninitialized<T>()
    {
        var form = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
        GC.SuppressFinalize(form);
        return form;
    }

    [Fact]
    public void ASymbolGoesToTheOtherWindowsOfTheGroupOnly()
    {
        var main = Uninitialized<BaseMain>();
        typeof(BaseMain).GetField("_groupSymbolVersions", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(main, new Dictionary<string, long>());
        var (sender, sameGroup, otherGroup, noGroup) = (Uninitialized<BaseForm>(), Uninitialized<BaseForm>(), Uninitialized<BaseForm>(), Uninitialized<BaseForm>());
        sender.GroupName = "A";
        sameGroup.GroupName = "A";
        otherGroup.GroupName = "B";
        noGroup.GroupName = "x";

        var openForms = System.Windows.Forms.Application.OpenForms;
        var add = openForms.GetType().GetMethod("Add", BindingFlags.Instance | BindingFlags.NonPublic)!;
        var remove = openForms.GetType().GetMethod("Remove", BindingFlags.Instance | BindingFlags.NonPublic)!;
        BaseForm[] windows = [sender, sameGroup, otherGroup, noGroup];
        foreach (var window in windows) add.Invoke(openForms, [window]);
        try
        {
            main.OnSymbol("MSFT", sender.GroupName, sender, GroupSymbolChangeStatus.NoChartsRequested);
        }
        finally
        {
            foreach (var window in windows) remove.Invoke(openForms, [window]);
        }

        Assert.Equal("MSFT", sameGroup.CurrentSymbol);
        Assert.Equal((null, null, null), (otherGroup.CurrentSymbol, noGroup.CurrentSymbol, sender.CurrentSymbol));
        Assert.Equal(1, main.GetGroupSymbolVersion("A"));
    }
}
