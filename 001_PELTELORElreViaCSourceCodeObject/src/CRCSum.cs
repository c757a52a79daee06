namespace PELTELOR.ElreVia.CSourceCodeObject
{
    using System;

    /// <summary>
    /// Simple 32 bit CRC sum. 
    /// </summary> 
    public class CRCSum
    {
        /// <summary>
        /// Contains the CRC table 
        /// </summary> 
        static private CRCTable _crcTable = new CRCTable();

        /// <summary>
        /// Calculate CRC sum of the given buffer. Init part of CRC algorithm.
        /// </summary> 
        private uint uiCRCSum = 0xFFFFFFFF;

        /// <summary>
        /// Constructor
        /// </summary> 
        public CRCSum()
        {
        }

        /// <summary>
        /// Handling of CRC sum. Invert crc sum (Template - similar to function completion in standard sum templates)
        /// </summary> 
        public UInt32 CRC32Finish(byte[] bBuffer, int iSize)
        {
            // The start value 0xFFFFFFFF and the final inversion give standard CRC-32. The ASCII
            // bytes "123456789" give 0xCBF43926.
            CRC32Update(bBuffer, iSize);
            // The inverted value is stored back into the running sum, so a second Finish inverts
            // it again.
            uiCRCSum = uiCRCSum ^ 0xFFFFFFFF;
            return uiCRCSum;
        }

        /// <summary>
        /// Handling of CRC sum. Invert crc sum (Template - similar to function completion in standard sum templates)
        /// </summary> 
        public UInt32 CRC32Finish()
        {
            return CRC32Finish(new byte[] { }, 0 );
        }

        /// <summary>
        /// Update CRC sum
        /// </summary>
        /// <param name="bBuffer">Buffer with bytes for sum calculation</param>
        public void CRC32Update (byte[] bBuffer, int iSize )
        {
            int index = 0;
            // Bytes 0 to iSize-1 are used. An iSize of zero or less leaves the sum unchanged. An
            // iSize beyond the buffer length throws IndexOutOfRangeException.
            while (iSize-- > 0)
            {
                // Each step folds in one byte through the table, indexed by the low byte, to match
                // the reflected table.
                uiCRCSum = (uiCRCSum >> 8) ^ _crcTable[(uiCRCSum & 0xFF) ^ bBuffer[index++]];
            }
        }

        /// <summary>
        /// Update CRC sum when buffer size is not get the whole buffer get length of buffer
        /// </summary>
        /// <param name="bBuffer">Buffer with bytes for sum calculation</param>
        internal void CRC32Update(byte[] bBuffer)
        {
            // A null buffer throws when Length is read.
            CRC32Update(bBuffer, bBuffer.Length);           
        }

        private uint SWAP32u(uint uiValue)
        {
            // Reverses byte order: 0x11223344 becomes 0x44332211.
            return ((uiValue & 0xFF000000) >> 24) | ((uiValue & 0x00FF0000) >> 8) | ((uiValue & 0x0000FF00) << 8) | ((uiValue & 0x000000FF) << 24);
        }


    } //class
}// namespace
