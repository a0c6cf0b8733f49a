/*
 * Copies a raw byte buffer into a 48-byte sequential struct: 28 address bytes, then five 4-byte
 * identifiers for map, map type, shard, instance and build.
 */
using System.Runtime.InteropServices;

namespace GW2Plotty.Interface
{
    public class MumbleContext
    {
        [StructLayout(LayoutKind.Sequential)]
        unsafe public struct MemoryMap
        {
            public fixed byte serverAddress[28];
            public uint mapId;
            public uint mapType;
            public uint shardId;
            public uint instance;
            public uint buildId;
        }

        unsafe public MemoryMap ToMap(byte[] bytes)
        {
            // Pinning stops the garbage collector moving the array while its address is marshaled.
            // Free then releases the pin.
            GCHandle gch = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            MemoryMap map = (MemoryMap)Marshal.PtrToStructure(gch.AddrOfPinnedObject(), typeof(MemoryMap));
            gch.Free();
            return map;
        }
    }
}
