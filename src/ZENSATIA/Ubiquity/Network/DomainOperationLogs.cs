/*
 * Three enums that classify domain operation log records by the action taken, its outcome and the
 * kind of object it touched. In each enum the real members are numbered from 1 by position.
 */
namespace ZENSATIA.Ubiquity.Network
{
    /// <summary>
    /// NoValue is -1 and All is 0, the same pattern as the other log enums. Every later member
    /// takes its value from its position, so new members belong at the end.
    /// New operations are appended at the end so stored and transmitted numbers keep their meaning.
    /// </summary>
    internal enum DomainOperationLogsOperation
    {
        NoValue = -1,
        All = 0,
        /// <summary>
        /// Login is 1, and each later member's value is its position after All: for example,
        /// AddPermission is 3 and EditPermission is 12.
        /// </summary>
        Login,
        Logout,
        AddPermission,
        AddDevice,
        AddGroup,
        AddFolder,
        AddUser,
        AddUserToGroup,
        AddFirewallPolicy,
        AddFirewallPolicyAssociation,
        AddFirewallRule,
        EditPermission,
        EditDomain,
        EditUserPassword,
        EditUserExpirationDate,
        EditFirewallRule,
        EditFirewallPolicyAssociation,
        EditFirewallDefaultAction,
        RenameUser,
        RenameDevice,
        RenameFolder,
        RenameGroup,
        RenameFirewallPolicy,
        MoveDevice,
        MoveUser,
        MoveGroup,
        MoveFolder,
        MoveFirewallPolicy,
        RemovePermission,
        RemoveDevice,
        RemoveUser,
        RemoveUserFromGroup,
        RemoveGroup,
        RemoveFolder,
        RemoveFirewallPolicy,
        RemoveFirewallRule,
        RemoveFirewallPolicyAssociation,
        RegisterDomainLicense,
        RegisterDeviceLicense,
        UnregisterDomainLicense,
        UnregisterDeviceLicense,
        ImportFirewallPolicy,
        EditDeviceNotes,
        EditDomainOptions,
        ScheduleUpdate,
        AbortUpdate,
        EditDeviceGeolocation,
        ResetDeviceGeolocation,
        AddRoutingRule,
        EditRoutingRule,
        RemoveRoutingRule,
        EditUser,
        ActivateUserEmail,
        EditUserMustChangePasswordNextLogin,
        ActivateTwoFactorAuthentication,
        DeactivateTwoFactorAuthentication,
        ResetTwoFactorAuthentication,
        EditUserForceTwoFactorActivation,
        EditRuntimeRequireUserAuthorization,
        EditDeviceCanRequestAssistance,
        CloseRequestAssistance,
        EditUserCanReceiveAssistanceRequest,
        AssistanceRequest,
        /// <summary>
        /// By position this member is 64, so a member appended after it would take 65.
        /// </summary>
        UserJoinToDomain
    }

    /// <summary>
    /// Outcome of a logged operation: Failure is 1, Success is 2 and Unauthorized is 3, so Success
    /// is not the first real value.
    /// </summary>
    internal enum DomainOperationLogsResult
    {
        NoValue = -1,
        All = 0,
        Failure,
        Success,
        Unauthorized
    }

    /// <summary>
    /// Kind of object a logged operation acted on. Real kinds run from FirewallRule at 1 to
    /// RoutingRule at 8, with Machine at 5.
    /// </summary>
    internal enum DomainOperationLogsTargetType
    {
        NoValue = -1,
        All = 0,
        FirewallRule,
        FirewallPolicy,
        Folder,
        Group,
        Machine,
        User,
        Domain,
        RoutingRule
    }
}
