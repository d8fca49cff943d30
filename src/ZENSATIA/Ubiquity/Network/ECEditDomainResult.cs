/*
 * Codes count from zero: GenericError is 0, Success 1 and CantChangeDomainName 3.
 */
namespace ZENSATIA.Ubiquity.Network
{
	internal enum ECEditDomainResult
	{
		GenericError,
		Success,
		DomainNameAlreadyExists,
		CantChangeDomainName
	}
}
