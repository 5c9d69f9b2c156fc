namespace Torrivo.Common.Security;

/// <summary>
/// Identifies a guest user and the tenant the guest belongs to.
/// </summary>
public interface IGuestUserApplicationContext
{
    /// <summary>
    /// The current user is a Guest
    /// </summary>
    bool IsGuest { get; }
        
    /// <summary>
    /// The Tenant belonging to the current user fulfilling the Guest role
    /// </summary>
    Guid? TenantId { get; }
}
