public enum RpcImpLevel
{
    /// <summary>
    /// Numbers must stay as listed; they go to COM unchanged.
    /// </summary>
    Default = 0, Anonymous = 1, Identify = 2, Impersonate = 3, Delegate = 4
}
