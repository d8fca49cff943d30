/*
 * Undefined is -1 and NoConnection is 0, so a default RuntimeStatus reads as NoConnection. The
 * rest count up by position to ErrorMachineInBlobNotFound at 12.
 */
namespace ZENSATIA.Network
{
    internal enum RuntimeStatus : int
    {
        Undefined = -1,
        NoConnection = 0,
        Connecting,
        Connected,
        NoDomainRegistration,
        RegisteredToAnotherDomain,
        AnonymousConnected,
        ErrorRefusedProtocol,
        ErrorNewerClientRequired,
        ErrorUnsupportedVersion,
        ErrorBlobDecodeException,
        ErrorBlobAndPassedHWMismatch,
        ErrorBlobAndServerMismatch,
        ErrorMachineInBlobNotFound
    }
}
