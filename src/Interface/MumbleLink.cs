using System.IO.MemoryMappedFiles;

namespace GW2Plotty.Interface
{
    /// <summary>
    /// Reads the game's "MumbleLink" shared memory block (5460 bytes, little-endian). Only the
    /// parts that Player uses are kept.
    /// </summary>
    public class MumbleLink
    {
        private const int BlockSize = 5460;

        private MemoryMappedFile block;
        private MemoryMappedViewAccessor view;

        public float[] fAvatarPosition = new float[3];
        public float[] fAvatarFront = new float[3];
        public float[] fCameraFront = new float[3];
        public string identity = string.Empty;
        public byte[] context = new byte[256];

        public void parse()
        {
            // The block stays open, so the game keeps writing into the same memory.
            if (view == null)
            {
                block = MemoryMappedFile.CreateOrOpen("MumbleLink", BlockSize);
                view = block.CreateViewAccessor();
            }

            view.ReadArray(8, fAvatarPosition, 0, 3);
            view.ReadArray(20, fAvatarFront, 0, 3);
            view.ReadArray(568, fCameraFront, 0, 3);

            char[] chars = new char[256];
            view.ReadArray(592, chars, 0, chars.Length);
            int end = System.Array.IndexOf(chars, '\0');
            identity = new string(chars, 0, end < 0 ? chars.Length : end);

            view.ReadArray(1108, context, 0, context.Length);
        }
    }
}
