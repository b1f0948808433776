using FenteLix;

/// <summary>
/// When sharing pauses (see PausePolicy).
/// </summary>
internal sealed class ConnectionPausing
{
    public static readonly ConnectionPausing Instance = new ConnectionPausing();
    /// <summary>
    /// Sharing never pauses until a caller sets another policy.
    /// </summary>
    private PausePolicy policy = PausePolicy.NEVER;

    public PausePolicy UsePausePolicy()
    {
        return policy;
    }

    public void UsePausePolicy(PausePolicy newPolicy)
    {
        policy = newPolicy;
    }
}
