namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// CRC table initialization for checksum calculation
    /// </summary> 
    internal class CRCTable
    {
        /// <summary>
        /// CRC table
        /// </summary> 
        static uint[] CRCTab = new uint[0x100];

        /// <summary>
        /// Initialise table and register CRC32 calculation
        /// </summary> 
        internal CRCTable()
        {
            // Every new instance refills the shared static table with the same values.
            CRC32Init();
        }

        /// <summary>
        /// Initialise CRC32 calculation algorithm
        /// </summary> 
        private void CRC32Init()
        {
            // This is the CRC-32 polynomial. With the bit reversals below, the result is the usual
            // reflected table, where entry 1 is 0x77073096.
            const uint POLY = 0x04C11DB7;
            uint CRCTmp;
            
            for (uint I = 0; I < 0x100; ++I)
            {
                // The byte is reversed and placed in the top byte, so the MSB-first loop treats it
                // as least-significant-bit first.
                CRCTmp = Reverse(I, 8) << 24;
                for (int J = 0; J < 8; J++)
                    CRCTmp = (CRCTmp & 0x80000000) != 0 ? (CRCTmp << 1) ^ POLY : (CRCTmp << 1);

                CRCTab[I] = Reverse(CRCTmp, 32);
            }
        }

        /// <summary>
        /// Reverse bit order
        /// </summary> 
        private static uint Reverse(uint uiValue, int iBits)
        {
            uint uiVal = 0;
            for (int I = 0; I < iBits; I++)
            {
                // Example: Reverse(0x01, 8) gives 0x80 and Reverse(0x03, 8) gives 0xC0.
                uiVal = (uiVal << 1) | ((uiValue >> I) & 0x01);
            }
            return uiVal;
        }

        /// <summary>
        /// Fetch crc table value
        /// </summary>
        public uint this[uint i]
        {
            get { return CRCTab[i]; }
            set { CRCTab[i] = value; }
        }
    }
}
