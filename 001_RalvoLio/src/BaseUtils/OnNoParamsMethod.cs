namespace BaseUtils
{
    /// <summary>A method with no parameters, as handed to Control.BeginInvoke.</summary>
    public delegate void OnNoParamsMethod();
}
