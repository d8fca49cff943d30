namespace ZENSATIA.Ubiquity.Network
{
    /// <summary>
    /// Expired is -1, so Demo is the default value.
    /// </summary>
    internal enum DomainLicenseStatus
    {
        Expired = -1,
        Demo = 0,
        Old,
        NeverUsed,
        UbiquityXLite,
        UbiquityXService
    }
}
