// Stand-in for the Windows Firewall COM interop library NetFwTypeLib (HNetCfg.FwMgr), which does not exist off Windows.
// Only the members that Firewall.cs uses; there is no firewall to drive here, so the COM objects themselves
// (Type.GetTypeFromCLSID) are not available and Firewall.OpenFirewall fails as it would on a machine without them.
namespace NetFwTypeLib
{
    public enum NET_FW_IP_PROTOCOL_
    {
        NET_FW_IP_PROTOCOL_TCP = 6,
        NET_FW_IP_PROTOCOL_UDP = 17
    }

    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { get; }
    }

    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile { get; }
    }

    public interface INetFwProfile
    {
        INetFwOpenPorts GloballyOpenPorts { get; }
    }

    public interface INetFwOpenPorts
    {
        void Add(INetFwOpenPort port);
    }

    public interface INetFwOpenPort
    {
        string Name { get; set; }

        int Port { get; set; }

        NET_FW_IP_PROTOCOL_ Protocol { get; set; }
    }
}
