namespace caltaVan.Forms;

public static class SynchronizationContextExtensions
{
    /// <summary>
    /// Runs the action on the context (a window's UI thread), at once when there is none, as the
    /// session windows' lists take their rows.
    /// </summary>
    public static void PostOrRun(this SynchronizationContext context, Action action)
    {
        if (context is null)
            action();
        else
            context.Post(_ => action(), null);
    }
}
