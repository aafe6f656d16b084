// Stand-in for Netcode for GameObjects' UnityTransport: where to listen or connect.
using UnityEngine;

namespace Unity.Netcode.Transports.UTP
{
    public class UnityTransport : MonoBehaviour
    {
        public ConnectionAddressData ConnectionData;

        public struct ConnectionAddressData
        {
            public string Address;
            public ushort Port;
        }
    }
}
