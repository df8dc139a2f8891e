// Stand-in for Managed DirectX's Microsoft.DirectX.DirectSound, which drives a sound device and is
// served by no registry here. It holds only the members that the game calls. A Buffer reads the
// wave stream that it is given, and Play writes one line to standard output with the number of
// bytes played, so a run shows which sounds the game plays; no sound is made.
using System;
using System.IO;

namespace Microsoft.DirectX.DirectSound
{
    public enum CooperativeLevel { Priority = 2 }

    public class Device : IDisposable
    {
        public void SetCooperativeLevel(IntPtr owner, CooperativeLevel level) { }

        public void Dispose() { }
    }

    public class BufferDescription : IDisposable
    {
        public bool Control3D;
        public bool ControlEffects;

        public void Dispose() { }
    }

    public class Buffer : IDisposable
    {
        private readonly byte[] m_data;

        public Buffer(Stream source, BufferDescription description, Device device)
        {
            MemoryStream copy = new MemoryStream();
            source.CopyTo(copy);
            m_data = copy.ToArray();
        }

        public void Play(int priority, int flags)
        {
            Console.WriteLine("DirectSound stand-in: played {0} bytes", m_data.Length);
        }

        public void Dispose() { }
    }
}
