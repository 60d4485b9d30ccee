/*
 * Encryption direction and image formats, with UNKNOWN as the default image value.
 */
namespace WeldaTix
{
    public enum EncryptionType
    {
        Decrypt,
        Encrypt
    }
    
    public enum ImageType
    {
        UNKNOWN,
        bmp,
        jpg,
        gif,
        tif,
        png,
        emf,
        wmf,
    }
}
