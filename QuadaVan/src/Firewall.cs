using System;
using NetFwTypeLib;

namespace QuadaVan
{
    public class Firewall
    {
        protected INetFwProfile fwProfile;
        private int port;

        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        public void OpenFirewall()
        {
            setProfile();
            INetFwOpenPorts ports = fwProfile.GloballyOpenPorts;
            INetFwOpenPort port = (INetFwOpenPort)this.getInstance("INetOpenPort");
            port.Port = this.port;
            port.Protocol = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
            port.Name = "DraviNex";
            ports.Add(port);
            ports = null;
        }

        protected void setProfile()
        {
            INetFwMgr manager = (INetFwMgr)this.getInstance("INetFwMgr");
            INetFwPolicy policy = manager.LocalPolicy;
            fwProfile = policy.CurrentProfile;
            manager = null;
            policy = null;
        }

        protected object getInstance(string typeName)
        {
            if (typeName == "INetFwMgr")
            {
                Type type = Type.GetTypeFromCLSID(new Guid("{304CE942-6E39-40D8-943A-B913C40C9CD4}"));
                return (Activator.CreateInstance(type));
            }
            if (typeName == "INetAuthApp")
            {
                Type type = Type.GetTypeFromCLSID(new Guid("{EC9846B3-2762-4A6B-A214-6ACB603462D2}"));
                return (Activator.CreateInstance(type));
            }
            if (typeName == "INetOpenPort")
            {
                Type type = Type.GetTypeFromCLSID(new Guid("{0CA545C6-37AD-4A6C-BF92-9F7610067EF5}"));
                return (Activator.CreateInstance(type));
            }
            return null;
        }
    }
}
