using System.Security.Principal;

namespace ZenreVex.Common
{
	public static class WindowsRolesHelper
	{
		/// <summary>
		/// Whether the program runs with the rights of the Administrators group (run as
		/// administrator).
		/// </summary>
		public static bool IsAdministrator()
		{
			using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
			{
				return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
			}
		}
	}
}
