// Stand-in for the registry classes of the OpenNETCF library (not served by NuGet): only the members
// that the launcher calls, handed on to the registry of Microsoft.Win32 (Mono keeps it in files).
namespace OpenNETCF.Win32
{
    public static class Registry
    {
        public static readonly RegistryKey LocalMachine = new RegistryKey(Microsoft.Win32.Registry.LocalMachine);
    }

    public sealed class RegistryKey
    {
        private readonly Microsoft.Win32.RegistryKey key;

        internal RegistryKey(Microsoft.Win32.RegistryKey key)
        {
            this.key = key;
        }

        public RegistryKey OpenSubKey(string name)
        {
            Microsoft.Win32.RegistryKey sub = key.OpenSubKey(name);
            return sub == null ? null : new RegistryKey(sub);
        }

        public string[] GetValueNames()
        {
            return key.GetValueNames();
        }
    }
}
