// Example installer host: does what the Windows installer does for the custom action Setup.Installer1.
// Usage: mono RunSetup.exe <install folder>/
using System.Collections;
using System.Configuration.Install;

static class RunSetup
{
    static void Main(string[] args)
    {
        Setup.Installer1 installer = new Setup.Installer1();
        // Without the leading "/": Mono's InstallContext keeps it in the key, .NET strips it.
        installer.Context = new InstallContext(null, new string[] { "TARGETDIR=" + args[0] });
        IDictionary state = new Hashtable();
        installer.Install(state);
        installer.Commit(state);
    }
}
