namespace FenteTia.CutOpening.BL.Providers
{
    /// <summary>What an interference search looks for around the given elements: the cutters of hosts, or the hosts of cutters.</summary>
    public enum InterferenceFor
    {
        Cutters,
        Hosts
    }
}
