namespace IsoThermLibrary
{
    public enum I2C_TRANS_TYPE
    {
        /// <summary>
        /// Chooses how SubAddress is sent before the data: no bytes, one byte or two bytes.
        /// </summary>
        I2C_TRANS_NOADR, // No address
        I2C_TRANS_8ADR, // 8 bit address 
        I2C_TRANS_16ADR, // 16 bit address
        I2C_TRANS_NOADR_NS // (no stop) No address and No stop  
    }
}
