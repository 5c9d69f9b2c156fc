/*
 * An immutable holder for a guest flag and an optional tenant id, which default to non-guest and
 * no tenant.
 */
using System;

namespace Torrivo.Common.Security
{
	public class GuestUserApplicationContext : IGuestUserApplicationContext
	{
		public bool IsGuest { get; init; } = false;

		public Guid? TenantId { get; init; } = null;
	}
}
