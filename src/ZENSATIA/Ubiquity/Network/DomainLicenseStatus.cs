namespace ZENSATIA.Ubiquity.Network
{
    /// <summary>
    /// Expired is -1, so Demo is the default value.
    /// Expired is -1, so ordering by value does not follow license rank.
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
