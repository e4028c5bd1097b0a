// Replacement for Microsoft.WindowsMobile.Status, the Windows Mobile device state library.
// Only the members Drag Racing Mobile reads: the owner's name and e-mail address. A phone keeps these in its
// owner information; on this machine they come from the logged-in user and the EMAIL variable.
using System;

namespace Microsoft.WindowsMobile.Status
{
    public static class SystemState
    {
        public static string OwnerName
        {
            get { return Environment.UserName; }
        }

        public static string OwnerEmail
        {
            get { return Environment.GetEnvironmentVariable("EMAIL") ?? ""; }
        }
    }
}
