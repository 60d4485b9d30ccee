namespace GalvaVo.Tools
{
    public class BinaryArray
    {
        /// <summary>
        /// Fills the buffer with spaces, the padding of the param records: their readers Trim()
        /// it away.
        /// </summary>
        public void InitByteArray(ref byte[] buffer)
        {
            for (int i = 0; i < buffer.Length; ++i) buffer[i] = (byte)' ';
        }
    }
}
